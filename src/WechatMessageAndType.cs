/*
 * Wraps one Dialogue node with its send-once flag and keeps, as a key, the text before the first
 * full-width semicolon of its Content child.
 */
using System.Xml;
using System.Text.RegularExpressions;

/// <summary>
/// 一条微信会话（Dialogue节点）和它的类型
/// </summary>
public class WechatMessageAndType
{
    public XmlNode message;
    public bool IsOnlySendOnce;
    /// <summary>
    /// 第一句话，用来记录只发一次的消息是否已经收到过
    /// </summary>
    public string FirstSentece;

    public WechatMessageAndType(XmlNode message, DialogueType type, bool isOnlySendOnce)
    {
        this.message = message;
        IsOnlySendOnce = isOnlySendOnce;
        // Throws if the node has no Content child.
        FirstSentece = Regex.Split(message.SelectSingleNode("./Content").InnerText, "；")[0];
    }
}
