/*
 * Checks the start of a game and the menu: the intro and first-day texts with course selection
 * open, fresh random draws when no seed is given, and the update prompt. The prompt check sets a
 * private field and calls a private method on LoadGame by reflection to try two next-version
 * months.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsTheIntroThenTheFirstDayWordsWithCourseSelectionOpen()
    {
        Play play = new Play("01-Game");
        string shown = play.Do("click", "click", "click");
        Assert.Contains("[Canvas/GameCover/Text2/Text] 四年的大学时光，从今天开始。", shown);
        Assert.Contains("今天是开学第一天，向往已久的大学生活真的开始了呢。", shown);
        // The first day leaves course selection open.
        Assert.True(MyComputerPanel.IsSelectCourSystemActive);
        Assert.Equal(0, UnityEngine.ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void EachRunDrawsItsOwnNumbers()
    {
        // Without a seed each run draws from the clock, so two runs give different first numbers.
        new Play("01-Game", seed: null);
        int first = UnityEngine.Random.Range(0, int.MaxValue);
        new Play("01-Game", seed: null);
        Assert.NotEqual(first, UnityEngine.Random.Range(0, int.MaxValue));
    }

    [Fact]
    public void MenuShowsTheUpdatePromptAndBlocksNewGame()
    {
        Play play = new Play("00-Menu");
        Assert.Contains("[Canvas/更新提示Panel/Text]", play.All);
        Assert.Contains("blocked", play.Do("press NewGame"));
        Assert.Contains("url: https://www.3839.com/a/114111.htm", play.Do("press 更新提示Panel/OpenKuaibaoWeb"));
        // the prompt comes once the next version's month (year * 100 + month) is past
        LoadGame menu = UnityEngine.Object.FindObjectOfType<LoadGame>();
        GameObject prompt = GameObject.Find("Canvas/更新提示Panel");
        const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;
        // The current month and the previous month are tried in turn, with the prompt hidden
        // before each check.
        foreach (DateTime next in new[] { DateTime.Now, DateTime.Now.AddMonths(-1) })
        {
            prompt.SetActive(false);
            // The month is encoded as year * 100 + month, so March 2024 would be 202403.
            typeof(LoadGame).GetField("NextVersionTime", Own).SetValue(menu, next.Year * 100 + next.Month);
            typeof(LoadGame).GetMethod("强更判断", Own).Invoke(menu, null);
            // The prompt is expected only for the previous month: the current month is not yet
            // past.
            Assert.Equal(next.Month != DateTime.Now.Month, prompt.activeSelf);
        }
    }
}
