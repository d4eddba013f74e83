/*
 * The NPC namespace's single NPC kind, humanoid.
 */
namespace NPC
{
    public enum NPCType
    {
        humanoid
    }
}
