/*
 * Keeps the achievement list and the highest score in a JSON file under the persistent data path,
 * so they last beyond a single game. Awake claims the static Instance if it is empty, then loads
 * the file. OnEnable writes the list and the score into the menu text when one is assigned.
 * MakeAchivement adds a new name, saves at once and pops up a green message; a name already in the
 * list is ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就和最高分，跨局保存在自己的文件里
/// </summary>
public class AchivementSystem : MonoBehaviour
{
    public static AchivementSystem Instance;

    public List<string> AchivementList = new List<string>();

    public int HightestScore;

    //菜单的成就面板上显示成就的Text，游戏场景里为空
    public Text AchivementText;

    private void Awake()
    {
        // Only the first instance becomes Instance, but every instance still loads the file.
        if (Instance == null)
        {
            Instance = this;
        }
        LoadGame();
    }

    private void OnEnable()
    {
        if (AchivementText != null)
        {
            string str = "达成的成就：";
            foreach (string achivement in AchivementList)
            {
                str += "\n" + achivement;
            }
            AchivementText.text = str + "\n最高分：" + HightestScore.ToString();
        }
    }

    public void MakeAchivement(string name)
    {
        if (!AchivementList.Contains(name))
        {
            AchivementList.Add(name);
            SaveDate();
            MessageManager.Instance.ShowMessageImmediate("达成成就：" + name, MessageColor.Green);
        }
    }

    //一局游戏结束时调用
    public void AchivementCheck()
    {
        // This key goes into PlayerPrefs, not into the achievement file; SaveDate then rewrites
        // the file with the current list and score.
        PlayerPrefs.SetInt("完成一局游戏", 1);
        SaveDate();
    }

    //新游戏：以前的成就保留，从文件读回
    public void 初始化()
    {
        LoadGame();
    }

    public void SaveDate()
    {
        AchivementSaver saver = new AchivementSaver();
        saver.AchivementList = AchivementList;
        saver.HightestScore = HightestScore;
        File.WriteAllText(Application.persistentDataPath + "/achivement.save", JsonUtility.ToJson(saver));
    }

    public void LoadGame()
    {
        // With no file yet, the list and score keep their current values.
        if (File.Exists(Application.persistentDataPath + "/achivement.save"))
        {
            AchivementSaver saver = JsonUtility.FromJson<AchivementSaver>(File.ReadAllText(Application.persistentDataPath + "/achivement.save"));
            // The loaded list replaces the old list object outright, so entries added before
            // loading and never saved are dropped.
            AchivementList = saver.AchivementList;
            HightestScore = saver.HightestScore;
        }
    }

    [Serializable]
    public class AchivementSaver
    {
        public List<string> AchivementList = new List<string>();
        public int HightestScore;
    }
}
