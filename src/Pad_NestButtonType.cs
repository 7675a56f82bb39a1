/// <summary>
/// Pad_Nest's buttons that open a shop tab (Pad_GameStart.OnUIClick).
/// </summary>
public enum Pad_NestButtonType
{
    shangcheng = 1,
}
