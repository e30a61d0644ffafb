/*
 * Builds the chat-log view by instantiating message prefabs under Content and growing Content's
 * height to fit them. Content strings are split on '；'. A piece that starts with '$' is a command:
 * its text between the first and last characters is split on '：' into a keyword and an argument
 * (转账 with an amount, 主角 with player text, or 约会). Any other piece becomes a character bubble.
 * DoContentImmediate rebuilds a saved log with no delays or side effects, while DoContent plays it
 * with a sound and a DialogueInterval pause per piece and credits the money for 转账. OriginHeight,
 * captured in OnEnable, is the minimum height used by CheckContentHeight and the reset target for
 * Clear.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

public class ChattingContent : MonoBehaviour {

    public Transform Content;
    /// <summary>
    /// Content's height captured in OnEnable; CheckContentHeight only ever sets a larger value, and
    /// SetOriginHeight restores this one.
    /// </summary>
    float OriginHeight;
    public WeChatSingelMessage CharacterMessagePrefabs;
    public WeChatSingelMessage PlayerMessagePrefabs;
    public TransferMoneyMessage transferMoneyImgPrefabs;
    public GameObject NowTextPrefabs;
    public RewardContent RewardContentPrefabs;
    /// <summary>
    /// Seconds that each animated piece waits after it appears.
    /// </summary>
    public float DialogueInterval;
    StringBuilder output = new StringBuilder();
    private void OnEnable()
    {
        OriginHeight = Content.GetComponent<RectTransform>().sizeDelta.y;
        Debug.Log("OriginHeight" + OriginHeight);
    }

    public void DoContentImmediate(string content,string characterName)
    {
        string[] sentence = Regex.Split(content, "；");
        for (int i = 0; i < sentence.Length; i++)
        {
            // Substring(0,1) throws on an empty piece, such as the one a trailing '；' produces.
            string Signal = sentence[i].Substring(0, 1);
            if (Signal.Equals("$"))
            {
                // Drops the leading '$' and the final character, whatever that character is, so
                // '$主角：hi$' becomes '主角：hi' and splits into 主角 and hi.
                string NewContent = sentence[i].Substring(1, sentence[i].Length - 2);
                string[] signals = Regex.Split(NewContent, "：");
                switch (signals[0])
                {
                    case "转账":DoTransferImmediate(int.Parse(signals[1]), characterName);break;
                    case "主角": DoPlayerSentenceImmediate(signals[1]);break;
                    // Here 约会 only adds the NowTextPrefabs marker; the time cost is applied only
                    // in DoContent.
                    case "约会": Instantiate(NowTextPrefabs, Content); break;
                    default: Debug.LogError("SomethingWrong"); break;
                }
            }
            else
            {
                DoSentenceImmediate(sentence[i], characterName);
            }
        }
        // Height is recomputed once after all bubbles are added, because the immediate helpers
        // skip the check.
        CheckContentHeight();
    }

    public IEnumerator DoContent(string content,string characterName)
    {
        string[] sentence = Regex.Split(content, "；");
        for (int i = 0; i < sentence.Length; i++)
        {
            // The sound plays for every piece, commands included.
            SoundManager.Instance.PlayWechatSound();
            string Signal = sentence[i].Substring(0, 1);
            if (Signal.Equals("$"))
            {
                string NewContent = sentence[i].Substring(1, sentence[i].Length - 2);
                string[] signals = Regex.Split(NewContent, "：");
                switch (signals[0])
                {
                    case "转账":
                        // The bubble is shown before the money is credited, and the amount is
                        // parsed a second time from the same text.
                        yield return StartCoroutine(DoTransfer(int.Parse(signals[1]),characterName));
                        Player.Instance.GainMoney(int.Parse(signals[1]));
                        break;
                    case "主角": yield return StartCoroutine(DoPlayerSentence(signals[1])); break;
                    case "约会":
                        // Waits for Timer's action-point coroutine (given null and a label string)
                        // before the NowTextPrefabs marker is added.
                        yield return StartCoroutine(Timer.Instance.DoActionPointComsumeLong(null,"一段时间后"));
                        Instantiate(NowTextPrefabs, Content);
                        CheckContentHeight();
                        break;
                    default: Debug.LogError("SomethingWrong"); break;
                }
            }
            else
            {
                yield return StartCoroutine(DoSentence(sentence[i],characterName));
            }

        }
    }
    IEnumerator DoSentence(string sentence,string characterName)
    {
        WeChatSingelMessage SingelMessage = Instantiate(CharacterMessagePrefabs, Content);
        SingelMessage.SetThis(sentence,characterName);
        CheckContentHeight();
        // The pacing of DoContent comes from these waits, one DialogueInterval per bubble.
        yield return new WaitForSeconds(DialogueInterval);
        
    }
    void DoSentenceImmediate(string sentence,string characterName)
    {
        WeChatSingelMessage SingelMessage = Instantiate(CharacterMessagePrefabs, Content);
        SingelMessage.SetThis(sentence, characterName);
    }

    public IEnumerator DoPlayerSentence(string sentence)
    {
        WeChatSingelMessage SingelMessage = Instantiate(PlayerMessagePrefabs, Content);
        // Player bubbles are labelled with the literal '我'.
        SingelMessage.SetThis(sentence, "我");
        CheckContentHeight();
        yield return new WaitForSeconds(DialogueInterval);

    }
    void DoPlayerSentenceImmediate(string sentence)
    {
        WeChatSingelMessage SingelMessage = Instantiate(PlayerMessagePrefabs, Content);
        SingelMessage.SetThis(sentence, "我");
    }

    /// <summary>
    /// Sums sizeDelta.y over every child and adds the top and bottom padding of this GameObject's
    /// VerticalLayoutGroup. For example, three 100-unit bubbles with padding of 10 and 10 give 320,
    /// which is applied only if it exceeds OriginHeight.
    /// </summary>
    void CheckContentHeight()
    {
        float ContentHeight = 0;
        for (int i = 0; i < Content.childCount; i++)
        {
            ContentHeight += Content.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
        }
        ContentHeight += GetComponent<VerticalLayoutGroup>().padding.top + GetComponent<VerticalLayoutGroup>().padding.bottom;
        if (ContentHeight > OriginHeight)
            Content.GetComponent<RectTransform>().sizeDelta = new Vector2(Content.GetComponent<RectTransform>().sizeDelta.x, ContentHeight);
    }

    /// <summary>
    /// 展示转账相关内容
    /// </summary>
    IEnumerator DoTransfer(int num,string characterName)
    {   
        TransferMoneyMessage go = Instantiate(transferMoneyImgPrefabs, Content);
        go.SetThis(num,characterName);
        CheckContentHeight();
        yield return new WaitForSeconds(DialogueInterval);
    }
    void DoTransferImmediate(int num, string characterName)
    {
        TransferMoneyMessage go = Instantiate(transferMoneyImgPrefabs, Content);
        go.SetThis(num, characterName);
    }

    public void ShowRewardContent()
    {
        // Creates one RewardContent per stacked message string, then runs a single height check
        // for all of them.
        List<string> RewardContens = MessageManager.Instance.GetStackMessageStrOneByOne();
        foreach (string info in RewardContens)
        {
            RewardContent content = Instantiate(RewardContentPrefabs, Content);
            content.SetRewardContent(info);
        }
        CheckContentHeight();
    }

    public void Clear()
    {
        // Iterates from the last child down so indices stay valid. Destroy is deferred to the end
        // of the frame, and the height is then reset to OriginHeight.
        for(int i = Content.childCount - 1;i >= 0;i--)
        {
            Destroy(Content.GetChild(i).gameObject);
        }
        SetOriginHeight();
    }

    public void SetOriginHeight()
    {
        Content.GetComponent<RectTransform>().sizeDelta= new Vector2(Content.GetComponent<RectTransform>().sizeDelta.x, OriginHeight);
    }
}
