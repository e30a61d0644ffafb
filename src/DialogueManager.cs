/*
 * Starts the player's speech coroutines on a shared CharacterWord box. It also makes characters
 * WeChat friends once their favour is high enough. DoSayWordAndEventOccur chains two coroutines,
 * so the event narration starts only after the player's own line has finished.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 主角自己说的话，和成为好友的判断
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance;

    //主角说话用的对话框
    public CharacterWord characterWord;

    //主角的名字
    public const string MyName = "我";

    //事件旁白的名字
    public const string EventName = "事件";

    //好感度达到它就成为好友
    public const int FriendFavoriteDegree = 30;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SayMyWord(string word)
    {
        // The caller does not wait for the speech to end.
        StartCoroutine(characterWord.DoNobodyContent(MyName, word));
    }

    //说话，最后附上这次的收获
    public void SayMyWordAndShowGain(string word)
    {
        StartCoroutine(characterWord.DoNobodyContentAndShowGain(MyName, word));
    }

    public void SayWordAndEventOccur(string word, string eventText)
    {
        StartCoroutine(DoSayWordAndEventOccur(word, eventText));
    }

    //先说话，再讲发生的事件和收获
    IEnumerator DoSayWordAndEventOccur(string word, string eventText)
    {
        yield return StartCoroutine(characterWord.DoNobodyContent(MyName, word));
        yield return StartCoroutine(characterWord.DoNobodyContentAndShowGain(EventName, eventText));
    }

    //好感度够了的人加为微信好友
    public void CheckBecomeFriend()
    {
        string word = string.Empty;
        foreach (Character character in CharacterManager.Instance.CharacterList)
        {
            // Skips anyone already in the mail list, so each character is added at most once.
            if (!InteractiveManager.Instance.MailList.Contains(character) && character.relationshipAndFavorite.GetFavoriteDegree >= FriendFavoriteDegree)
            {
                InteractiveManager.Instance.MailListAdd(character);
                // Joins several new friends into one line, e.g. 和A成为了好友！；和B成为了好友！
                if (word.Length != 0)
                {
                    word += "；";
                }
                word += "和" + character.GetCharacterName + "成为了好友！";
            }
        }
        // Says nothing when nobody new qualified.
        if (word.Length != 0)
        {
            SayMyWord(word);
        }
    }
}
