/*
 * Turns the Option nodes of a chat step into reply buttons and slides the chat up to show them.
 * When one is picked, it slides back, removes every button and continues ChattingDirector's chat
 * loop with the chosen reply and its node.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 微信输入区，显示主角可以选择的回复
/// </summary>
public class WeChatInputArea : MonoBehaviour
{
    public ChattingDirector chattingDirector;
    // 选项按钮预设体，生成在OptionContent下
    public Button OptionButtonPrefab;
    public Transform OptionContent;
    // 显示选项时输入区上滑的距离
    public float SlideDistance;

    public void SetOption(XmlNodeList options)
    {
        foreach (XmlNode option in options)
        {
            // 回复的文字是Option节点的Text属性
            string reply = ((XmlElement)option).GetAttribute("Text");
            Button button = Instantiate(OptionButtonPrefab, OptionContent);
            // 按钮以回复的文字命名，便于找到
            button.name = reply;
            button.GetComponentInChildren<Text>().text = reply;
            // The lambda captures this iteration's reply and option, since each foreach iteration
            // has its own variable.
            button.onClick.AddListener(() => ChooseOption(reply, option));
        }
        chattingDirector.SlideUp(SlideDistance);
    }

    void ChooseOption(string reply, XmlNode option)
    {
        chattingDirector.SlideDown();
        for (int i = OptionContent.childCount - 1; i >= 0; i--)
        {
            Destroy(OptionContent.GetChild(i).gameObject);
        }
        StartCoroutine(chattingDirector.ChattingLoop(reply, option));
    }
}
