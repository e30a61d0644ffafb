/*
 * Runs one WeChat conversation. ChattingBeggin, or ShowAllChattingContent when replaying a saved
 * log, resolves the Character named by the CharacterName attribute of the message's XML node and
 * sets the header. Chatting appends the node's Content text to CurrentChatting.ChatMessageContent,
 * plays it through ChattingContent, and then reads the Action of WhenContentEnd: Options hands the
 * Option nodes to WeChatInputArea, and TalkEnd applies each child's reward. ChattingLoop repeats
 * the same cycle with a new node, showing the player's reply first. SlideUp and SlideDown move the
 * scroll area and the input area together, and SlideDown retraces the distance stored by the last
 * slide up.
 */
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天的主要逻辑，也是开始聊天的起点
/// </summary>
public class ChattingDirector : MonoBehaviour {
    [SerializeField]
    Button ReturnButton;
    [SerializeField]
    Character ChattingObject;
    [SerializeField]
    ChattingContent chattingContent;
    [SerializeField]
    WeChatInputArea weChatInputArea;
    [SerializeField]
    Text Header;
    /// <summary>
    /// 聊天界面以它为起点开始滚动
    /// </summary>
    [SerializeField]
    Transform Scroll;
    [SerializeField]
    /// <summary>
    /// 聊天内容滚动的速度
    /// </summary>
    float Speed;
    /// <summary>
    /// Distance of the most recent DoSlideUp, reused by DoSlideDown so both move the same total.
    /// </summary>
    float DistanceThisTime;
    /// <summary>
    /// The message being played or replayed; its ChatMessageContent collects the shown text so
    /// DoContentImmediate can replay it later.
    /// </summary>
    public WeChatMessage CurrentChatting;
    public void SetReturnButtonActive(bool Active)
    {
        // Toggles the Button component's enabled flag; TalkEnd turns it back on when a
        // conversation finishes.
        ReturnButton.enabled = Active;
    }
    
    public void ShowAllChattingContent(WeChatMessage weChatMessage)
    {
        CurrentChatting = weChatMessage;
        // ChattingXmlText must be an XmlElement for this cast to succeed.
        ChattingObject = CharacterManager.Instance.GetCharacter(((XmlElement)weChatMessage.ChattingXmlText).GetAttribute("CharacterName"));
        Header.text = ChattingObject.GetCharacterName;
        // Replays the stored log with no delays, sounds or money credited.
        chattingContent.DoContentImmediate(weChatMessage.ChatMessageContent, ChattingObject.GetCharacterName);
    }

    /// <summary>
    /// 开始聊天
    /// </summary>
    public void ChattingBeggin(WeChatMessage weChatMessage)
    {
        CurrentChatting = weChatMessage;
        ChattingObject = CharacterManager.Instance.GetCharacter(((XmlElement)weChatMessage.ChattingXmlText).GetAttribute("CharacterName"));
        Header.text = ChattingObject.GetCharacterName;

        // Not awaited: Chatting runs as a coroutine on this component and the method returns
        // immediately.
        StartCoroutine(Chatting(weChatMessage.ChattingXmlText));
    }

    /// <summary>
    /// 一轮对话
    /// </summary>
    IEnumerator Chatting(XmlNode xmlNode)
    {
        // SelectSingleNode returns null when there is no Content child, and reading InnerText then
        // throws.
        string content = xmlNode.SelectSingleNode("./Content").InnerText;
        // Appended with no '；'; ChattingLoop adds the separator for later segments, so the stored
        // log splits the same way as the played pieces.
        CurrentChatting.ChatMessageContent += content;
        yield return StartCoroutine(chattingContent.DoContent(content, ChattingObject.GetCharacterName));
        string ActionWhenContentEnd = ((XmlElement)xmlNode.SelectSingleNode("./WhenContentEnd")).GetAttribute("Action");
        switch (ActionWhenContentEnd)
        {
            // Options and TalkEnd are the only handled actions; any other value is logged and
            // nothing further happens.
            case "Options": XmlNodeList OptionList = xmlNode.SelectSingleNode("./WhenContentEnd").SelectNodes("./Option"); weChatInputArea.SetOption(OptionList);  break;
            // TalkEnd receives every child node of WhenContentEnd; children with empty text are
            // skipped there.
            case "TalkEnd": XmlNodeList RewardList = xmlNode.SelectSingleNode("./WhenContentEnd").ChildNodes;TalkEnd(RewardList);break;
            default: Debug.LogError("SomethingWrong");break;
        }
    }

    public IEnumerator ChattingLoop(string playerRespone, XmlNode xmlNode)
    {
        // The player's reply bubble is shown before the next character segment.
        yield return StartCoroutine(chattingContent.DoPlayerSentence(playerRespone));
        string content = xmlNode.SelectSingleNode("./Content").InnerText;
        CurrentChatting.ChatMessageContent += "；" + content;
        yield return StartCoroutine(chattingContent.DoContent(content, ChattingObject.GetCharacterName));
        string ActionWhenContentEnd = ((XmlElement)xmlNode.SelectSingleNode("./WhenContentEnd")).GetAttribute("Action");
        switch (ActionWhenContentEnd)
        {
            case "Options": XmlNodeList OptionList = xmlNode.SelectSingleNode("./WhenContentEnd").SelectNodes("./Option"); weChatInputArea.SetOption(OptionList); break;
            case "TalkEnd": XmlNodeList RewardList = xmlNode.SelectSingleNode("./WhenContentEnd").ChildNodes; TalkEnd(RewardList); break;
            default: Debug.LogError("SomethingWrong"); break;
        }
    }

    public void SlideUp(float Distance)
    {
        StartCoroutine(DoSlideUp(Distance));
    }

    public void SlideDown()
    {
        StartCoroutine(DoSlideDown());
    }

    /// <summary>
    /// Moves by Speed per frame until the total reaches Distance, so it can overshoot: Distance 100
    /// with Speed 30 stops after 4 frames at 120. A Speed of 0 or less never ends the loop.
    /// </summary>
    public IEnumerator DoSlideUp(float Distance)
    {
        DistanceThisTime = Distance;
        float YDelta = 0;
        while (YDelta < Distance)
        {
            Scroll.localPosition += Vector3.up * Speed;
            weChatInputArea.transform.localPosition += Vector3.up * Speed;
            YDelta += Speed;
            yield return null;
        }
    }

    /// <summary>
    /// With Speed unchanged, this takes the same number of steps as the matching slide up,
    /// returning both transforms to where they started.
    /// </summary>
    public IEnumerator DoSlideDown()
    {
        float YDelta = 0;
        while (YDelta < DistanceThisTime)
        {
            Scroll.localPosition += Vector3.down * Speed;
            weChatInputArea.transform.localPosition += Vector3.down * Speed;
            YDelta += Speed;
            yield return null;
        }
    }

    /// <summary>
    /// Each non-empty child holds 'keyword：integer'; int.Parse throws if the value is missing or
    /// not numeric.
    /// </summary>
    void TalkEnd(XmlNodeList RewardList)
    {
        foreach (XmlNode SingleReward in RewardList)
        {
            if (SingleReward.InnerText.Length != 0)
            {
                string[] signals = Regex.Split(SingleReward.InnerText, "：");
                switch (signals[0])
                {
                    case "心情":
                        int DeltaMood = int.Parse(signals[1]);
                        // A positive mood change goes to HappinessRecover; zero or a negative
                        // change is negated for HappinessLoseInfix, so -5 becomes 5.
                        if (DeltaMood > 0)
                        {
                            Player.Instance.playerPropertise.HappinessRecover(DeltaMood);
                        }
                        else
                        {
                            Player.Instance.playerPropertise.HappinessLoseInfix(-DeltaMood);
                        }
                        break;
                    case "好感度":
                        int DeltaFavorite = int.Parse(signals[1]);
                        ChattingObject.relationshipAndFavorite.FavoriteDegreeIncrease(DeltaFavorite);
                        break;
                    case "想象力":
                        int ImaginaryDelta = int.Parse(signals[1]);
                        Player.Instance.playerPropertise.GainImaginaryAndTalk(ImaginaryDelta);
                        break;
                    case "排位胜率":
                        int DeltaWinRate = int.Parse(signals[1]);
                        InteractiveManager.Instance.WinRateIncrease(DeltaWinRate);
                        break;
                    default: Debug.LogError("SomethingWrong" + signals[0]); break;
                }
            }
        }
        // Once all rewards are applied, it shows the stacked reward messages, lets DialogueManager
        // check for friendship, and re-enables the return button.
        chattingContent.ShowRewardContent();
        DialogueManager.Instance.CheckBecomeFriend();
        SetReturnButtonActive(true);
    }

    public void Clear()
    {
        chattingContent.Clear();
        
    }
}
