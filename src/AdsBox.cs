/*
 * Drives the ad panel. SetAdsBox picks the mode and the label text. In goods mode, WatchAds asks
 * GameManager for the goods video. In action-point mode it shows the action-point video only while
 * showings remain for the year, then rebuilds the label so the remaining count is read again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 广告面板：看广告获得行动力（每学年3次）或商品
/// </summary>
public class AdsBox : MonoBehaviour
{
    public Text AdsText;

    AdsBoxType adsBoxType;

    public void SetAdsBox(AdsBoxType adsBoxType)
    {
        this.adsBoxType = adsBoxType;
        if (adsBoxType == AdsBoxType.行动力)
        {
            //GameManager.AdsHasShow 是本学年剩下的次数（每学年开始重置为3，每看完一次减1）
            AdsText.text = "观看广告获得100行动力，本学年还剩" + GameManager.Instance.AdsHasShow.ToString() + "次";
        }
        else
        {
            AdsText.text = "观看广告免费获得商品";
        }
    }

    public void WatchAds()
    {
        SoundManager.Instance.PlayGameClickSound();
        if (adsBoxType == AdsBoxType.商品)
        {
            GameManager.Instance.ShowGetGoodsVideo();
        }
        else if (GameManager.Instance.AdsHasShow > 0)
        {
            GameManager.Instance.ShowVideo();
            SetAdsBox(adsBoxType);
        }
        else
        {
            DialogueManager.Instance.SayMyWord("这学年的广告已经看完了……");
        }
    }
}
