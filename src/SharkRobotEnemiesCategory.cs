/// <summary>
/// Shark-robot enemy kinds: robo, skull and floatingObjects.
/// </summary>
public enum SharkRobotEnemiesCategory
{
    robo,
    skull,
    floatingObjects
}
