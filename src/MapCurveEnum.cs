/// <summary>
/// 跑道弯道类型 (MapData.curveType).
/// </summary>
public enum MapCurveEnum
{
    Straight = 1,
    Middle_Curve = 2,   // 转弯, no items
}
