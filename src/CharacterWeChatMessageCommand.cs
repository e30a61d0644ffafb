/*
 * Sorts a character's Dialogue XML entries into one list per DialogueType. On each day advance it
 * may pick one unsent entry from the list that matches the current school year and day, and pass
 * it to InteractiveManager.SendWeChatMessage. GenerateCharaacterWeChatMessageCommand must fill the
 * lists before DayPass, GetComfessionMessage or SendGameBegginMessage is called. SetCharacter must
 * also run before DayPass, because the send chance is read from character.SendMessageRate. Entries
 * marked IsOnlySendOnce are recorded by first sentence in
 * InteractiveManager.ReceivedMessagesFirstSentence, a collection on the singleton shared by every
 * instance, and once recorded they are no longer chosen.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 生成Character的WechatMessage
/// </summary>
[Serializable]
public class CharacterWeChatMessageCommand
{
    public Character character;

    /// <summary>
    /// One list per DialogueType value handled in the switch below; entries keep their XML document
    /// order.
    /// </summary>
    protected List<WechatMessageAndType> 学期开始MessageList = new List<WechatMessageAndType>();
    protected List<WechatMessageAndType> 临近考试MessageList = new List<WechatMessageAndType>();
    protected List<WechatMessageAndType> 日常MessageList = new List<WechatMessageAndType>();
    protected List<WechatMessageAndType> 最后一年MessageList = new List<WechatMessageAndType>();
    protected List<WechatMessageAndType> 恋人MessageList = new List<WechatMessageAndType>();
    protected List<WechatMessageAndType> 特殊MessageList = new List<WechatMessageAndType>();

    public void SetCharacter(Character character) { this.character = character; }

    public virtual void GenerateCharaacterWeChatMessageCommand(XmlNode xmlNode)
    {
        XmlNodeList xlist = xmlNode.SelectNodes("./Dialogue");
        foreach (XmlNode xn in xlist)
        {
            XmlElement ele = (XmlElement)xn;
            // Enum.Parse throws if the DiaogueName attribute (spelled as in the XML) is missing or
            // names no DialogueType member, which stops loading of the remaining entries.
            DialogueType dt = (DialogueType)Enum.Parse(typeof(DialogueType), ele.GetAttribute("DiaogueName"));
            bool IsOnlySendOnce = false;
            // TryParse leaves false for a missing or non-boolean attribute, so by default an entry
            // may be sent repeatedly.
            bool.TryParse(ele.GetAttribute("IsOnlySendOnce"),out IsOnlySendOnce);
            WechatMessageAndType wmat = new WechatMessageAndType(xn, dt, IsOnlySendOnce);

            // A parsed value outside these six cases is discarded.
            switch (dt)
            {
                case DialogueType.学期开始: 学期开始MessageList.Add(wmat); break;
                case DialogueType.临近考试: 临近考试MessageList.Add(wmat); break;
                case DialogueType.日常: 日常MessageList.Add(wmat); break;
                case DialogueType.最后一年: 最后一年MessageList.Add(wmat); break;
                case DialogueType.恋人: 恋人MessageList.Add(wmat); break;
                case DialogueType.特殊: 特殊MessageList.Add(wmat); break;
            }
        }
    }
    
    /// <summary>
    /// Picks from the 恋人 list with the same once-only bookkeeping as daily messages; returns null
    /// when the list is empty or every entry is already recorded.
    /// </summary>
    public virtual XmlNode GetComfessionMessage()
    {
        return GetWeChatMessage(恋人MessageList);
    }

    /// <summary>
    /// 当Player每日推进时，会调用此方法
    /// </summary>
    protected virtual bool DetermindWeatherSendMessage()
    {
        // Day 1 of 第一学年 never sends, whatever the rate. Otherwise Random.value lies in [0,1], so a
        // SendMessageRate of 0.3 sends on roughly 30% of days and a rate of 1 or more always
        // sends.
        if (GameManager.Instance.CurrentSchoolYear == SchoolYear.第一学年 && Timer.Instance.GetDay == 1)
        {
            return false;
        }
        else if (UnityEngine.Random.value <= character.SendMessageRate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void DayPass()
    {
        // TryGetWeChatMEssage only checks that the list is non-empty, so GetWeChatMessage can
        // still return null when every entry is already recorded, and that null is what gets
        // passed on.
        if (DetermindWeatherSendMessage())
        {
            switch (ConditionJudgment())
            {
                case DialogueType.临近考试:
                    if (TryGetWeChatMEssage(临近考试MessageList))
                    {
                        InteractiveManager.Instance.SendWeChatMessage(GetWeChatMessage(临近考试MessageList));
                    }
                    break;
                case DialogueType.学期开始:
                    if (TryGetWeChatMEssage(学期开始MessageList))
                    {
                        InteractiveManager.Instance.SendWeChatMessage(GetWeChatMessage(学期开始MessageList));
                    }
                    break;
                case DialogueType.日常:
                    if (TryGetWeChatMEssage(日常MessageList))
                    {
                        InteractiveManager.Instance.SendWeChatMessage(GetWeChatMessage(日常MessageList));
                    }
                    break;
                case DialogueType.最后一年:
                    if (TryGetWeChatMEssage(最后一年MessageList))
                    {
                        InteractiveManager.Instance.SendWeChatMessage(GetWeChatMessage(最后一年MessageList));
                    }
                    break;
                default:
                    UnityEngine.Debug.LogError("SomethingWrong");
                    break;
            }
        }
    }

    /// <summary>
    /// True when the list has at least one entry; it does not check whether any entry is still
    /// unreceived.
    /// </summary>
    protected virtual bool TryGetWeChatMEssage(List<WechatMessageAndType> MessageList)
    {
        if (MessageList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects the indices of entries whose FirstSentece is not yet recorded, then picks one
    /// uniformly. Random.Range(int,int) excludes its upper bound, so with 3 unreceived indices it
    /// returns 0, 1 or 2.
    /// </summary>
    protected virtual XmlNode GetWeChatMessage(List<WechatMessageAndType> MessageList)
    {
        List<int> unreceived = new List<int>();
        int i = 0;
        foreach(WechatMessageAndType xn in MessageList)
        {
            UnityEngine.Debug.Log(InteractiveManager.Instance.ReceivedMessagesFirstSentence.Contains(xn.FirstSentece));
            if (!InteractiveManager.Instance.ReceivedMessagesFirstSentence.Contains(xn.FirstSentece))
            {
                unreceived.Add(i);
            }
            i++;
        }
        // An empty list, or one whose entries are all already received, gives null.
        if (unreceived.Count == 0)
        {
            return null;
        }
        WechatMessageAndType chosen = MessageList[unreceived[UnityEngine.Random.Range(0, unreceived.Count)]];
        // Only once-only entries are recorded; other entries stay eligible and may repeat on later
        // days.
        if (chosen.IsOnlySendOnce)
        {
            UnityEngine.Debug.Log(chosen.FirstSentece);
            InteractiveManager.Instance.ReceivedMessagesFirstSentence.Add(chosen.FirstSentece);
        }
        return chosen.message;
    }

    /// <summary>
    /// 分条件判断
    /// </summary>
    protected virtual DialogueType ConditionJudgment()
    {
        // 第四学年 overrides the day check. Otherwise a day of 3 or less gives 学期开始, 7 or more gives
        // 临近考试, and 4 to 6 gives 日常; for example, day 5 gives 日常.
        if (GameManager.Instance.CurrentSchoolYear == SchoolYear.第四学年)
        {
            return DialogueType.最后一年;
        }
        else
        {
            int day = Timer.Instance.GetDay;
            if (day <= 3)
            {
                return DialogueType.学期开始;
            }
            else if (day >= 7)
            {
                return DialogueType.临近考试;
            }
            else
            {
                return DialogueType.日常;
            }
        }
    }

    public virtual void SendGameBegginMessage()
    {
        // Picks from the 特殊 list; null is sent if that list is empty or fully received.
        InteractiveManager.Instance.SendWeChatMessage(GetWeChatMessage(特殊MessageList));
    }

}
