using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天结束后显示的收获
/// </summary>
public class RewardContent : MonoBehaviour
{
    public Text RewardText;

    public void SetRewardContent(string info)
    {
        RewardText.text = info;
    }
}
