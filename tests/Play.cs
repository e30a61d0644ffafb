using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game in a fresh data folder, driven through the console player.
/// </summary>
public sealed class Play
{
    readonly StringWriter output = new StringWriter();
    public readonly ConsolePlayer Player;
    public readonly string DataPath;

    /// <summary>A run draws from seed 1, so its numbers are fixed; seed: null draws from the clock as the engine does.</summary>
    public Play(string scene, string dataPath = null, int? seed = 1)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Scenes.Register();
        Player = new ConsolePlayer(output);
        // a fresh process: the game's course-selection flag starts unset
        MyComputerPanel.IsSelectCourSystemActive = false;
        if (seed != null)
        {
            UnityEngine.Random.InitState(seed.Value);
        }
        Player.Load(scene);
    }

    /// <summary>A new game past the intro, the first-day words, the course selection (taking these courses) and 妈妈's first chat.</summary>
    public static Play NewGame(string dataPath = null, params string[] courses)
    {
        Play play = new Play("01-Game", dataPath);
        play.Do("click", "click", "click", "click");
        foreach (string course in courses)
        {
            play.Do("press " + course);
        }
        play.Do("press FinishSelectCourse");
        play.ReadChats();
        return play;
    }

    /// <summary>Opens the phone, reads each unread chat to its end with the first reply offered, and closes the phone.</summary>
    public string ReadChats()
    {
        string shown = Do("press OpenWeChat");
        foreach (Character c in InteractiveManager.Instance.MailList)
        {
            while (Text("Canvas/PhonePanel/ContactsPage/" + c.GetCharacterName + "/Text").EndsWith("（未读）"))
            {
                shown += Do("press " + c.GetCharacterName, "wait 3");
                Transform replies = InteractiveManager.Instance.phonePanel.ChatPage.GetComponentInChildren<WeChatInputArea>().transform;
                while (replies.childCount > 0)
                {
                    shown += Do("press " + replies.GetChild(0).name, "wait 3");
                }
                shown += Do("press ChatPage/OpenContacts");
            }
        }
        return shown + Do("press ClosePhoePanel");
    }

    /// <summary>Ends days as a person does: answers the chats, leaves the desk, sleeps in bed and clicks on.</summary>
    public string Sleep(int days = 1)
    {
        string shown = "";
        for (int i = 0; i < days; i++)
        {
            shown += ReadChats() + Do("press CloseMyTablePanel", "click MyBed", "press Sleep", "click");
        }
        return shown;
    }

    public string All => output.ToString();

    /// <summary>Runs commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string c in commands)
        {
            Player.Command(c);
        }
        return output.ToString().Substring(start);
    }

    /// <summary>The text now shown by the object at that path.</summary>
    public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
}
