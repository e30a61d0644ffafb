/*
 * Shows one commodity's details in a box and handles buying it or getting it through an ad. Both
 * paths end in SetDetail, which rereads ownership and disables the buy and ad buttons once the
 * item is owned. SetDetail also refreshes the tile that opened the box, so the tile and the detail
 * view agree.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商品详情：购买或看广告获得
/// </summary>
public class DetailBox : MonoBehaviour
{
    public GameObject Box;  //详情框，本物体保持激活以便被找到
    public Text NameText;
    public Text DetailText;
    public Text EffectText;
    public Text PriceText;
    public Button BuyButton;
    public Button AdsButton;

    Commodity commodity;
    CommodityDisplay commodityDisplay;

    public void ShowDetail(CommodityDisplay commodityDisplay, Commodity commodity)
    {
        this.commodityDisplay = commodityDisplay;
        this.commodity = commodity;
        SetDetail();
        Box.SetActive(true);
    }

    //显示商品，已拥有的不能再买
    void SetDetail()
    {
        NameText.text = commodity.CommodityName;
        DetailText.text = commodity.Detail;
        EffectText.text = commodity.GetEffectStr();
        // An owned item shows 已拥有 in place of its price.
        PriceText.text = commodity.GetIsOwned ? "已拥有" : "￥" + commodity.Price.ToString();
        BuyButton.interactable = !commodity.GetIsOwned;
        AdsButton.interactable = !commodity.GetIsOwned;
        commodityDisplay.SetCommodityDisplay(commodity);
    }

    public void Buy()
    {
        SoundManager.Instance.PlayGameClickSound();
        // Ownership after this call tells whether the purchase went through; if the item is still
        // not owned, the shortfall is taken to be money.
        commodity.BuyThis();
        if (!commodity.GetIsOwned)
        {
            DialogueManager.Instance.SayMyWord("钱不够了……");
        }
        SetDetail();
    }

    //看完广告得到这个商品，广告面板随之关闭（一件商品只能看一次广告得到）；轮滑鞋和体重秤记下来，以后的游戏也有（InteractiveManager.CheckGift）
    public void GetCommodyByAds()
    {
        commodity.GetThis();
        InteractiveManager.Instance.CloseAdsPanel();
        // Only these two names set a PlayerPrefs flag, whose key is the prefix plus the commodity
        // name.
        if (commodity.CommodityName == "轮滑鞋" || commodity.CommodityName == "体重秤")
        {
            PlayerPrefs.SetInt("看广告兑换成功" + commodity.CommodityName, 1);
        }
        SetDetail();
    }

    public void Close()
    {
        SoundManager.Instance.PlayGameClickSound();
        Box.SetActive(false);
    }
}
