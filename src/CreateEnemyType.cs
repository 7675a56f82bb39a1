/// <summary>
/// 阵型点的类型 (PosInfo.type).
/// </summary>
public enum CreateEnemyType
{
    Enemy = 1,
    Item = 2,
    Obstacle = 3,
}
