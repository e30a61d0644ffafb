/*
 * Fills one chat bubble with the speaker's name, a full-width colon, then the sentence.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一条微信聊天气泡
/// </summary>
public class WeChatSingelMessage : MonoBehaviour
{
    public Text MessageText;

    public void SetThis(string sentence, string characterName)
    {
        MessageText.text = characterName + "：" + sentence;
    }
}
