/// <summary>
/// A single movement type, enemy.
/// </summary>
public enum EnemyMovementType
{
    enemy
}
