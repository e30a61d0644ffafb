/*
 * Fills a transfer bubble with the sender's name and the amount in yuan.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 微信转账气泡
/// </summary>
public class TransferMoneyMessage : MonoBehaviour
{
    public Text TransferText;

    public void SetThis(int num, string characterName)
    {
        TransferText.text = characterName + "：转账 ¥" + num;
    }
}
