/*
 * Animator names: walk, shoot and idle are bool parameters, and onHit is a state name passed to
 * Play.
 */
using UnityEngine;

namespace NPC
{
    [CreateAssetMenu(menuName = "NPCValues/HumanoidValues")]
    public class NPCHumanoidValues : ScriptableObject
    {
        public string walkAnim;

        public string shootAnimation;
        public string idleAnimatiom;

        public string onHit;
    }

}
