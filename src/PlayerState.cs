/// <summary>
/// Player forms a mission scene starts with: car or robot.
/// </summary>
public enum PlayerState
{
    car,
    robot
}
