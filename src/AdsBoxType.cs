/// <summary>
/// Selects what AdsBox offers: action points or a goods item.
/// </summary>
public enum AdsBoxType
{
    行动力,
    商品
}
