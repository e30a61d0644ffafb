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

    public Play(string scene, string dataPath = null)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Scenes.Register();
        Player = new ConsolePlayer(output);
        Player.Load(scene);
    }

    /// <summary>A new game past the intro, the first-day words and the course selection.</summary>
    public static Play NewGame(string dataPath = null)
    {
        Play play = new Play("01-Game", dataPath);
        play.Do("click", "click", "click", "click", "press FinishSelectCourse");
        return play;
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
