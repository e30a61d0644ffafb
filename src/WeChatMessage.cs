/*
 * Holds one chat XmlNode with a checked flag; the constructor starts it unchecked, with empty
 * content text.
 */
using System.Timers;
using System.Xml;
using System.Xml.XPath;
using UnityEngine;

public class WeChatMessage
{
	public XmlNode ChattingXmlText;

	public bool ChatMessageIsCheck;

	public string ChatMessageContent;

	public WeChatMessage(XmlNode xmlNode)
	{
		this.ChattingXmlText = xmlNode;
		this.ChatMessageIsCheck = false;
		this.ChatMessageContent = string.Empty;
	}
}
