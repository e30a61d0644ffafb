/// <summary>
/// Two ad purposes: earning action points or obtaining goods.
/// </summary>
public enum AdsFor
{
    ActionPoint,
    Goods
}
