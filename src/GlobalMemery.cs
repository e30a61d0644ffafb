/*
 * Static state shared across scenes for one playthrough: strings remembered for the current day,
 * health and happiness buffs with their remaining days, the random rolls GameScenes keeps per
 * label, talk counters and the graduation score. DayGone is for each new day; it ticks buffs down
 * and resets per-day data. GameBeggin resets the same data but drops all buffs at once. Neither
 * touches the running totals, the thesis count or GraduationPoint.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GlobalMemery
{
    public static List<string> OneDayMemeryStr = new List<string>();

    public static void DayGone()
    {
        OneDayMemeryStr.Clear();
        BuffDicChange();
        ClearPlaceRandomValue();
        ClearOnedayIntDate();
    }

    public static void GameBeggin()
    {
        OneDayMemeryStr.Clear();
        BuffDicClear();
        ClearPlaceRandomValue();
        ClearOnedayIntDate();
    }
       
    public static bool OneDayMemeryContains(string str)
    {
        if (OneDayMemeryStr.Contains(str))
        {
            return true;
        }
        return false;
    }

    public static bool IsShowSplash = false;

    public static string CurrentSelectBook;

    public static void ClearCurrentBook()
    {
        CurrentSelectBook = string.Empty;
    }

    #region DebuggerManagerValue
    //记录小明和学渣和学霸被调戏金榜的次数
    public static int TalkWithXuezha = 0;

    public static int TalkWithXueba = 0;
    #endregion


    /// <summary>
    /// Maps a buff name to the days it still lasts; BuffDicChange lowers each value once per day.
    /// </summary>
    public static Dictionary<string, int> HealthBuffDic = new Dictionary<string, int>();

    public static Dictionary<string, int> HappinessBuffDic = new Dictionary<string, int>();

    public static bool HealthBuffDicContainKey(string key)
    {
        if(HealthBuffDic.ContainsKey(key))
        {
            return true;
        }
        return false;
    }

    public static void BuffDicChange()
    {
        //每天减一，减到0则移除
        List<string> keys = new List<string>(HealthBuffDic.Keys);
        // The keys are copied first because changing or removing entries while enumerating the
        // dictionary's Keys would throw. An entry at 2 becomes 1 after one day and is removed
        // after the next; only entries that reach exactly 0 are removed.
        foreach (var key in keys)
        {
            HealthBuffDic[key] -= 1;
            if (HealthBuffDic[key] == 0)
            {
                HealthBuffDic.Remove(key);
            }
        }

        keys = new List<string>(HappinessBuffDic.Keys);
        foreach (var key in keys)
        {
            HappinessBuffDic[key] -= 1;
            if (HappinessBuffDic[key] == 0)
            {
                HappinessBuffDic.Remove(key);
            }
        }
    }


    public static void BuffDicClear()
    {
        HealthBuffDic.Clear();
        HappinessBuffDic.Clear();
    }

    public static bool HappinessBuffDicContainKey(string key)
    {
        if (HappinessBuffDic.ContainsKey(key))
        {
            return true;
        }
        return false;
    }

    //场景LabelDisplay元素 - 添加随机变量

    public static Dictionary<string, int> PlaceRandomValueList = new Dictionary<string, int>();


    public static void ClearPlaceRandomValue()
    {
        PlaceRandomValueList.Clear();
    }

    #region 筛选金榜功能
    public static int TalkWithChildTimes = 0;

    public static int TalkWithDashuTimes = 0;

    #endregion


    #region 论文模块

    public static int ThesisDenfenseRightTimes = 0;

    #endregion
    //用于重置单日的变量
    public static void ClearOnedayIntDate()
    {
        // Resets only the four per-day counters; the matching totals keep counting.
        大叔单日对话 = 0;
        小孩单日对话 = 0;
        学渣讨论游戏次数 = 0;
        苏珊单日对话 = 0;
    }

    //总变量
    public static int 大叔对话次数 = 0;

    //总变量
    public static int 小孩对话次数 = 0;

    public static int 大叔单日对话 = 0;

    public static int 小孩单日对话 = 0;

    public static int 学渣讨论游戏次数 = 0;

    public static int 苏珊单日对话 = 0;

    //毕业总分数
    public static int GraduationPoint = 0;

}
