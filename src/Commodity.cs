/*
 * Describes a shop item whose Effect string, 'keyword：value' split on the full-width colon,
 * changes player or manager state. BuyThis applies the effect only after Player.TrySpendMoney
 * succeeds, while GetThis applies it at no cost. Both mark the item owned and trigger the 购物狂
 * achievement. GetEffectStr formats the same string for display. IsOwned starts false and nothing
 * here resets it.
 */
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// 商品的类
/// </summary>
[System.Serializable]
public class Commodity {
    /// <summary>
    /// 商品种类
    /// </summary>
    public Catogery catogery;
    /// <summary>
    /// 商品名称
    /// </summary>
    public string CommodityName;
    /// <summary>
    /// 商品价格
    /// </summary>
    public int Price;
    /// <summary>
    /// 商品细节
    /// </summary>
    public string Detail;
    /// <summary>
    /// 商品效果
    /// </summary>
    public string Effect;
    /// <summary>
    /// 商品是否已经持有
    /// </summary>
    bool IsOwned;

    public Commodity(Catogery catogery,string commodityName,int price,string Detail,string Effect)
    {
        this.catogery = catogery;
        CommodityName = commodityName;
        Price = price;
        this.Detail = Detail;
        this.Effect = Effect;
        IsOwned = false;
    }
    public bool GetIsOwned { get { return IsOwned; } }

    /// <summary>
    /// 购买这个商品
    /// </summary>
    public void BuyThis()
    {
        // A second purchase is logged and refused, so the effect cannot stack through BuyThis.
        if (IsOwned)
        {
            Debug.LogError("SomethingWrong");
            return;
        }
        if (Player.Instance.TrySpendMoney(Price))
        {
            IsOwned = true;
            DoEffect();
            //成就判断
            AchivementSystem.Instance.MakeAchivement("购物狂");
        }
    }

    /// <summary>
    /// Unlike BuyThis, this does not check IsOwned, so each call applies the effect again.
    /// </summary>
    public void GetThis()
    {
        IsOwned = true;
        DoEffect();
        //成就判断
        AchivementSystem.Instance.MakeAchivement("购物狂");
    }
    /// <summary>
    /// 应用这个商品的效果
    /// </summary>
    void DoEffect()
    {
        // int.Parse and float.Parse throw if the value part is missing or not numeric; an unknown
        // keyword is only logged.
        string[] signals = Regex.Split(Effect, "：");
        switch (signals[0])
        {
            case "排位胜率":InteractiveManager.Instance.WinRateIncreaseAndNoDisplay(int.Parse(signals[1]));break;
            // These add to running daily-gain totals, so several such items add up.
            case "心情每天": Player.Instance.playerPropertise.HappinessGainEveryday += int.Parse(signals[1]); break;
            case "魅力":Player.Instance.playerPropertise.GainCharm(int.Parse(signals[1])); break;
            case "减少场景切换行动力消耗": PlaceManager.Instance.Set行动力减少系数(float.Parse(signals[1]));break;
            case "健康每天": Player.Instance.playerPropertise.HealthGainEveryday += int.Parse(signals[1]);break;
            case "找到好书概率":InteractiveManager.Instance.FindGoodBookRateIncrease(int.Parse(signals[1]));break;
            case "打工收益": Player.Instance.PartTimeJobEffecien += int.Parse(signals[1]); break;
            default: Debug.LogError("SomethingWrong"); break;
        }
    }
    /// <summary>
    /// 得到用于显示的效果字符串
    /// </summary>
    /// <returns></returns>
    public string GetEffectStr()
    {
        string[] signals = Regex.Split(Effect, "：");
        switch (signals[0])
        {
            case "排位胜率": return "排位胜率+" + signals[1] + "%";
            case "心情每天": return "心情每天+" + signals[1];
            case "魅力": return "魅力+" + signals[1];
            // The factor is shown as a percentage, so 0.2 displays as '-20%'.
            case "减少场景切换行动力消耗": return "切换场景行动力消耗-" + (float.Parse(signals[1]) * 100).ToString() + "%";
            case "健康每天": return "健康每天+" + signals[1];
            case "找到好书概率": return "找到好书概率+" + signals[1] + "%";
            case "打工收益": return "打工收益+" + signals[1] + "%";
            default: Debug.LogError("SomethingWrong"); return string.Empty;
        }
    }
}
