/*
 * Loads every character from an XML resource in Awake and keeps their favour values across
 * sessions in a JSON save file. It also runs the activities that the option box offers. DoActivity
 * and DoItemActivity both charge the option's action points and money first, then apply the named
 * activity's effects and start the dialogue. Neither of them checks the costs itself;
 * TryDoActivity is the method that reports a shortfall in speech and returns false. Character
 * activities wait for the speech to end, then hide the option box and look for new friends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// 管理所有人物，和人物、物品的活动
/// </summary>
public class CharacterManager : MonoBehaviour
{
    public static CharacterManager Instance;

    public List<Character> CharacterList = new List<Character>();

    //人物说话用的对话框
    public CharacterWord characterWord;

    //借阅记录面板（带LibrarySystem，关闭时自己销毁）
    public GameObject LibraryPanelPrefab;
    public Transform UICanvas;

    private void Awake()
    {
        // Only the first instance becomes Instance, yet each instance loads the XML into its own
        // list.
        if (Instance == null)
        {
            Instance = this;
        }
        LoadCharacterSetting();
    }

    //从CharacterSetting读出所有人物
    private void LoadCharacterSetting()
    {
        // Reads the text asset at Resources/XmlSetting/CharacterSetting; every Character element
        // anywhere in the document becomes one character.
        TextAsset text = Resources.Load("XmlSetting/CharacterSetting") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.text);
        foreach (XmlNode node in doc.SelectNodes("//Character"))
        {
            XmlElement ele = (XmlElement)node;
            Character character = new Character();
            character.CharacterName = ele.GetAttribute("Name");
            // Only the first character of the Initials attribute is kept.
            character.CharacterInitials = ele.GetAttribute("Initials")[0];
            character.Patience = int.Parse(ele.GetAttribute("Patience"));
            // float.Parse uses the current culture, so the decimal separator in the XML must match
            // it.
            character.SendMessageRate = float.Parse(ele.GetAttribute("SendMessageRate"));
            character.CharacterMainPlace.PlaceName = ele.GetAttribute("Place");
            // AppearDays is a comma list; empty pieces are skipped, so "3,,10," yields days 3 and
            // 10.
            foreach (string day in ele.GetAttribute("AppearDays").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                character.CharacterMainPlace.AppearDays.Add(int.Parse(day));
            }
            CharacterList.Add(character);
        }
    }

    /// <summary>
    /// Linear search by exact name; returns null when none matches, and the first match when names
    /// repeat.
    /// </summary>
    public Character GetCharacter(string name)
    {
        foreach (Character character in CharacterList)
        {
            if (character.GetCharacterName == name)
            {
                return character;
            }
        }
        return null;
    }

    //新游戏：好感度清零
    public void 初始化()
    {
        // Only favour is reset; places and appearance days keep their loaded values.
        foreach (Character character in CharacterList)
        {
            character.relationshipAndFavorite.FavoriteDegree = 0;
        }
    }

    public void SaveDate()
    {
        // Names and favour go into two parallel lists, where index i in one pairs with index i in
        // the other.
        CharacterSaver saver = new CharacterSaver();
        foreach (Character character in CharacterList)
        {
            saver.CharacterNames.Add(character.GetCharacterName);
            saver.FavoriteDegrees.Add(character.relationshipAndFavorite.GetFavoriteDegree);
        }
        File.WriteAllText(Application.persistentDataPath + "/character.save", JsonUtility.ToJson(saver));
    }

    public void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/character.save"))
        {
            CharacterSaver saver = JsonUtility.FromJson<CharacterSaver>(File.ReadAllText(Application.persistentDataPath + "/character.save"));
            // Restores favour by index-paired name; characters absent from the file keep their
            // current favour.
            for (int i = 0; i < saver.CharacterNames.Count; i++)
            {
                GetCharacter(saver.CharacterNames[i]).relationshipAndFavorite.FavoriteDegree = saver.FavoriteDegrees[i];
            }
        }
    }

    //行动力和钱够不够做这件事，不够就说出来
    public bool TryDoActivity(OptionInfo info)
    {
        // Action points are checked before money, so when both fall short only the action-point
        // line is spoken.
        if (!Timer.Instance.IsActionPointEnough(info.ActionPointComsume))
        {
            DialogueManager.Instance.SayMyWord("行动力不够了……");
            return false;
        }
        if (Player.Instance.GetMoney < info.MoneySpend)
        {
            DialogueManager.Instance.SayMyWord("钱不够了……");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Charges both costs with no check of its own.
    /// </summary>
    private void SpendActivityCost(OptionInfo info)
    {
        Timer.Instance.ActionPointComsume(info.ActionPointComsume);
        Player.Instance.TrySpendMoney(info.MoneySpend);
    }

    //和人物一起做的活动
    public void DoActivity(string activityName, OptionInfo info)
    {
        // The option's target name picks the character.
        Character character = GetCharacter(info.CharacterOrItemName);
        SpendActivityCost(info);
        switch (activityName)
        {
            case "聊天":
                // Chatting adds 5 favour.
                character.relationshipAndFavorite.FavoriteDegreeIncrease(5);
                StartCoroutine(DoCharacterActivity(character, "最近过得怎么样？；有空多聊聊吧。"));
                break;
            case "一起吃饭":
                // Eating together adds 10 favour and also recovers 5 happiness.
                character.relationshipAndFavorite.FavoriteDegreeIncrease(10);
                Player.Instance.playerPropertise.HappinessRecover(5);
                StartCoroutine(DoCharacterActivity(character, "这家的菜真不错。；下次再一起来吃吧！"));
                break;
            default:
                Debug.LogError("SomethingWrong");
                break;
        }
    }

    //人物说完话后看看是否成为好友
    IEnumerator DoCharacterActivity(Character character, string word)
    {
        // Waits until the character's speech coroutine ends, so the option box stays up while they
        // talk.
        yield return StartCoroutine(characterWord.DoContentAndShowGain(character, word));
        FindObjectOfType<OptionBox>().Hide();
        // Example: if a meal takes favour from 25 to 35, this now meets the friend threshold of
        // 30.
        DialogueManager.Instance.CheckBecomeFriend();
    }

    //和物品做的活动
    public void DoItemActivity(string activityName, OptionInfo info)
    {
        // Unlike character activities, the option box is hidden before the effect runs.
        FindObjectOfType<OptionBox>().Hide();
        SpendActivityCost(info);
        switch (activityName)
        {
            case "读古籍经典":
                // Classics raise 智力, literature and art raise 魅力, and popular science raises 想象力.
                ReadBook(BookType.古籍经典, 角色属性名.智力);
                break;
            case "读文学艺术":
                ReadBook(BookType.文学艺术, 角色属性名.魅力);
                break;
            case "读科普读物":
                ReadBook(BookType.科普读物, 角色属性名.想象力);
                break;
            case "借阅记录":
                // Opens a fresh record panel under the UI canvas on each use.
                Instantiate(LibraryPanelPrefab, UICanvas);
                break;
            case "跑步":
                // Running gives 5 health directly, with no book lookup.
                Player.Instance.playerPropertise.GainPropertise(角色属性名.健康, 5);
                DialogueManager.Instance.SayMyWordAndShowGain("跑了几圈，出了一身汗，感觉身体好多了。");
                break;
            default:
                Debug.LogError("SomethingWrong");
                break;
        }
    }

    //在图书馆找书读，书越好收获越多
    private void ReadBook(BookType bookType, 角色属性名 propertise)
    {
        // The returned level sets the gain: 一般 gives 1, 好 gives 2, 很好 gives 3.
        BookLevel level = InteractiveManager.Instance.FindBooks();
        Player.Instance.playerPropertise.GainPropertise(propertise, (int)level + 1);
        InteractiveManager.Instance.ReadABook(bookType);
        // Uses the enum names directly, e.g. 找到了一本好的古籍经典，认真读完了。
        DialogueManager.Instance.SayMyWordAndShowGain("找到了一本" + level.ToString() + "的" + bookType.ToString() + "，认真读完了。");
    }

    /// <summary>
    /// Written with JsonUtility, so both lists have to stay public fields.
    /// </summary>
    [Serializable]
    public class CharacterSaver
    {
        public List<string> CharacterNames = new List<string>();
        public List<int> FavoriteDegrees = new List<int>();
    }
}
