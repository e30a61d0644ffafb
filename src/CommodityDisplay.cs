/*
 * Fills one shop tile from a Commodity. When clicked, it hands itself and that commodity to the
 * scene's DetailBox, which refreshes this tile after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商城里一个商品的展示，点击打开详情
/// </summary>
public class CommodityDisplay : MonoBehaviour
{
    public Text NameText;
    public Text PriceText;
    public Text EffectText;
    public GameObject OwnedMark;  //已拥有的标记

    Commodity commodity;

    public void SetCommodityDisplay(Commodity commodity)
    {
        this.commodity = commodity;
        gameObject.name = commodity.CommodityName;  //按商品名找到这个按钮
        NameText.text = commodity.CommodityName;
        PriceText.text = "￥" + commodity.Price.ToString();
        EffectText.text = commodity.GetEffectStr();
        // The owned mark follows GetIsOwned on each refresh.
        OwnedMark.SetActive(commodity.GetIsOwned);
    }

    //按下商品：打开详情
    public void OnClick()
    {
        SoundManager.Instance.PlayGameClickSound();
        FindObjectOfType<DetailBox>().ShowDetail(this, commodity);
    }
}
