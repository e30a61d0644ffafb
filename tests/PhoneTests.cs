/*
 * Drives the phone features through Play runs: 妈妈's chats and transfers, mail, the in-phone game
 * buttons, library reading records, day- and year-keyed messages and friend chats. Each test
 * starts a game, presses UI paths through the console player, and checks both the printed text and
 * the InteractiveManager, Player and Timer state behind it. Today reduces the day's message queue
 * to the opening lines of its messages, so the choice of messages can be compared as one string.
 * SaveAndContinue moves a saved game to a chosen year and day and reloads it from the same data
 * folder.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PhoneTests
{
    /// <summary>
    /// Chat is the path segment of chat bubbles as it appears in printed output. Mama is the path
    /// of her contact label, whose text carries （未读） while a chat from her waits.
    /// </summary>
    const string Chat = "ChattingContent", Mama = "Canvas/PhonePanel/ContactsPage/妈妈/Text";
    static InteractiveManager IM => InteractiveManager.Instance;

    /// <summary>
    /// Takes each queued message's Content node, keeps the text before the first '；' and joins the
    /// results with '|'. With nothing queued the result is "", which later tests use to mean no
    /// message was sent that day.
    /// </summary>
    static string Today() => string.Join("|", IM.MessagesToday.ConvertAll(m => m.ChattingXmlText.SelectSingleNode("./Content").InnerText.Split('；')[0]));

    [Fact]
    public void TheGameBeginsWithMamasChatWhichIsNotLeftMidwayAndKeepsTheDeskOpen()
    {
        // Built from the scene rather than NewGame, so the first chat can be checked before
        // ReadChats answers it; the four clicks pass the intro and the first-day words.
        Play play = new Play("01-Game");
        play.Do("click", "click", "click", "click", "press FinishSelectCourse");
        Assert.Equal("孩子，到学校了吗？", Today());
        // While the chat is unread the end-day button is absent, and closing the desk is answered
        // with the unread reminder.
        Assert.Contains("no button: MyTablePanel/EndDay", play.Do("press MyTablePanel/EndDay"));
        Assert.Contains("还有未读的消息呢", play.Do("press MyTablePanel/CloseMyTablePanel", "click"));
        play.Do("press OpenWeChat");
        Assert.Equal("妈妈（未读）", Play.Text(Mama));
        // Once the chat has started, closing the phone and opening the map are blocked and the
        // contacts button is not interactable, until the reply is chosen.
        string shown = play.Do("press 妈妈", "wait 2");
        Assert.Contains("blocked", play.Do("press ClosePhoePanel"));
        Assert.Contains("blocked", play.Do("press PhonePanel/OpenMap"));
        Assert.Contains("not interactable", play.Do("press ChatPage/OpenContacts"));
        shown += play.Do("press 到了，谢谢妈", "wait 2");
        Assert.Contains(Chat + "/TransferMoney(Clone)/Text] 妈妈：转账 ¥200", shown);
        // The ¥200 transfer is counted once. ShopTests expect the same 700 right after NewGame,
        // which answers this chat.
        Assert.Equal(700, Player.Instance.GetMoney);
        play.Do("press ChatPage/OpenContacts", "press ClosePhoePanel", "press MyTablePanel/CloseMyTablePanel");
        Assert.False(IM.MyTablePanel.activeSelf);
        // ErrorCount counts errors logged during the run; each test ends by requiring none.
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void MamasChatPaysOnceAndIsRereadAfterReturn()
    {
        Play play = Play.NewGame();
        // Ending the first day queues the second day's chat from 妈妈, so it is unread when the
        // phone opens.
        play.Sleep();
        play.Do("press MyTablePanel/OpenWeChat");
        Assert.Equal("妈妈（未读）", Play.Text(Mama));
        string shown = play.Do("press 妈妈", "wait 2", "press 有点紧", "wait 2");
        Assert.Contains(Chat + "/PlayerMessage(Clone)/Text] 我：知道啦，妈。", shown);
        Assert.Contains(Chat + "/TransferMoney(Clone)/Text] 妈妈：转账 ¥100", shown);
        Assert.Contains(Chat + "/Reward(Clone)/Text] 金钱+100", shown);
        // 700 after the first day's transfer, plus this ¥100, gives 800.
        Assert.Equal(800, Player.Instance.GetMoney);
        play.Do("press ChatPage/OpenContacts");
        Assert.Equal("妈妈", Play.Text(Mama));
        // Reopening a finished chat replays it without its reward. The content holds five bubbles,
        // the transfer text is shown again, no Reward bubble appears and money stays at 800.
        string reread = play.Do("press 妈妈");
        Assert.Equal(5, IM.phonePanel.ChatPage.GetComponentInChildren<ChattingContent>().transform.childCount);
        Assert.Contains("妈妈：转账 ¥100", reread);
        Assert.DoesNotContain("Reward", reread);
        Assert.Equal(800, Player.Instance.GetMoney);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void UnreadMailIsMarkedAndReadMailLeavesTheBoxNextDay()
    {
        Play play = Play.NewGame();
        // A new game starts with one unread mail, and reading it removes the （未读） mark from the
        // box button.
        Assert.Contains("[Canvas/PhonePanel/OpenMailBox/Text] 邮箱（未读）", play.Do("press OpenWeChat"));
        Assert.Contains("MailText] 教务处：欢迎入学！", play.Do("press OpenMailBox", "press 入学通知"));
        Assert.Equal("邮箱", Play.Text("Canvas/PhonePanel/OpenMailBox/Text"));
        // A Keep mail and a DeleteByDay mail are added unread. After the night only the Keep one
        // is left, so the day change removes both the read welcome mail and the DeleteByDay mail.
        IM.SendEmail(new OriginEmail { emailType = EmailType.Keep, title = "未读" });
        IM.SendEmail(new OriginEmail { emailType = EmailType.DeleteByDay, title = "广告" });
        play.Do("press ClosePhoePanel");
        play.Sleep();
        Assert.Equal("未读", Assert.Single(IM.MyEmailList).email.title);
    }

    [Fact]
    public void KuaibaoButtonsSpendActionPointsAndShowTheirGains()
    {
        Play play = Play.NewGame();
        play.Do("press MyTablePanel/OpenWeChat", "press OpenKuaibao");
        Assert.Contains("CharacterWord/Content]", play.Do("press ClickMyUniversity", "click", "click", "click"));
        string[] gains = { "智力+15", "想象力+15", "记忆力+15" };
        string[] games = { "玩moba", "玩沙盒", "玩解密" };
        for (int i = 0; i < 3; i++)
        {
            // Each game covers the screen while it runs, and wait 1 lets it finish before its gain
            // is shown. Points read 90, 70 and 50 for i = 0, 1 and 2, so each game takes 20 of the
            // first 110.
            Assert.Contains("LongActionCover/Text] 游戏中", play.Do("press " + games[i]));
            Assert.Equal(90 - 20 * i, Timer.Instance.GetActionPoint);
            Assert.Contains(gains[i], play.Do("wait 1", "click", "click", "click"));
        }
        // Two more games bring the points to 10. A game tried with 10 left shows no health loss
        // and leaves the points at 10.
        play.Do("press 玩moba", "click", "click", "press 玩moba", "click", "click");
        Assert.DoesNotContain("健康-1", play.Do("press 玩解密", "wait 1"));
        Assert.Equal(10, Timer.Instance.GetActionPoint);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void BooksReadInTheLibraryShowInTheRecordAndAreSaved()
    {
        Play play = Play.NewGame();
        play.Do("press MyTablePanel/CloseMyTablePanel", "press HUD/OpenMap", "press 图书馆");
        // One book from each of two shelves is read through Option1.
        play.Do("click 古籍经典", "press Option1", "click", "click", "click 文学艺术", "press Option1", "click", "click");
        string panel = play.Do("click 借阅记录", "press Option1");
        // The record counts both books, and the charm reward shown at this count is +0.
        Assert.Contains("总阅读图书数量：2", panel);
        Assert.Contains("CharmReward] 魅力+0", panel);
        play.Do("press LibraryPanel(Clone)/ClosePanel", "press OpenSettingPanel", "press SaveAndReturn");
        // Loading the scene on the same data folder reads the save, so the per-shelf counts come
        // back from it.
        new Play("01-Game", play.DataPath);
        Assert.Equal(1, IM.borrowHistory.ArtsBorrowNum);
        Assert.Equal(1, IM.borrowHistory.ClassicsBorrowNum);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void ReadingTitlesFollowTheBookCount()
    {
        Play.NewGame();
        // The book counts at which the title index rises: title 0 below 5, title 1 from 5 to 14,
        // and so on up to 80.
        int[] at = { 5, 15, 30, 50, 75, 80 };
        for (int t = 0; t < at.Length; t++)
        {
            while (IM.borrowHistory.GetTotalBorrowNum < at[t])
            {
                // Checked before every book, so the title is tested at each count below the next
                // mark.
                Assert.Equal((ReadingTitle)t, IM.readingTitle);
                IM.ReadABook(BookType.科普读物);
            }
        }
        // Once 80 books are read, Percent reads 0.999.
        Assert.Equal(0.999f, IM.Percent);
    }

    static Play SaveAndContinue(Play play, int year, int day)
    {
        // Chats are answered first, because an unread chat keeps the desk from being closed.
        play.ReadChats();
        play.Do("press CloseMyTablePanel", "press OpenSettingPanel", "press SaveAndReturn");
        string save = play.DataPath + "/gamesave.save";
        // Rewrites the Year and Day pair in the saved JSON before the reload. For example,
        // SaveAndContinue(play, 2, 1) turns "Year":1,"Day":7 into "Year":2,"Day":1.
        File.WriteAllText(save, Regex.Replace(File.ReadAllText(save), "Year\":\\d+,\"Day\":\\d+", $"Year\":{year},\"Day\":{day}"));
        play = new Play("01-Game", play.DataPath);
        // Two clicks pass the words shown when a save is loaded.
        play.Do("click", "click");
        return play;
    }

    [Fact]
    public void MessagesFollowDayAndYearAndOnceOnlyOnesAreNotResent()
    {
        Play play = Play.NewGame();
        play.Sleep();
        Assert.Equal("新学期开始了，要好好学习啊。", Today());
        play = SaveAndContinue(play, 1, 2);
        Assert.Equal("开学这几天还习惯吗？", Today());
        // Expected first lines for the five days after day 2, one per night.
        string[] days = { "开学这几天还习惯吗？", "今天吃饭了没有？", "今天吃饭了没有？", "今天吃饭了没有？", "快考试了吧？" };
        foreach (string first in days)
        {
            play.Sleep();
            Assert.Equal(first, Today());
        }
        // A new year restarts the day-keyed messages at the same line as in year 1.
        play = SaveAndContinue(play, 2, 1);
        Assert.Equal("开学这几天还习惯吗？", Today());
        play = SaveAndContinue(play, 4, 5);
        // Year 4 day 5 has its own line, and on the following day nothing is queued at all.
        Assert.Equal("最后一年了，论文写得怎么样了？", Today());
        play.Sleep();
        Assert.Equal("", Today());
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void AFriendChatsOnOrdinaryDaysAndItsRewardApplies()
    {
        Play play = Play.NewGame();
        // 室友 sends at a rate of 0.3 on days 4-6; from seed 2 it sends
        UnityEngine.Random.InitState(2);
        IM.MailListAdd(CharacterManager.Instance.GetCharacter("室友"));
        // Kept to show that the friend chat's reward raised the win rate.
        int win = IM.WinRate;
        // Six nights run through days 4-6 on the seeded draws.
        string shown = play.Sleep(6);
        Assert.Contains("[Canvas/PhonePanel/ContactsPage/室友/Text] 室友（未读）", shown);
        Assert.Contains("晚上一起打排位吗？", shown);
        Assert.True(IM.WinRate > win);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void ChatCommandsAndTalkEndRewardsApply()
    {
        Play play = Play.NewGame();
        Character roommate = CharacterManager.Instance.GetCharacter("室友");
        IM.MailListAdd(roommate);
        Assert.Equal("孩子，到学校了吗？", Today());
        // The confession message is queued by hand, after the day's own message from 妈妈.
        IM.MessagesToday.Add(IM.GetComfessionMessage(roommate));
        string shown = play.Do("press MyTablePanel/OpenWeChat", "press 室友", "wait 2", "press 我也喜欢你");
        // The reply starts a long action whose cover text is printed; wait 3 lets it end so the
        // chat's closing text and its rewards appear.
        Assert.Contains("LongActionCover/Text] 一段时间后", shown);
        shown += play.Do("wait 3");
        Assert.Contains(Chat + "/NowText(Clone)] 一段时间后", shown);
        Assert.Contains("心情+10", shown);
        Assert.Contains("排位胜率+1%", shown);
        // The talk-end rewards apply: win rate 31, happiness 95 and favour 5 for the roommate.
        Assert.Equal(31, IM.WinRate);
        Assert.Equal(95, Player.Instance.playerPropertise.Happiness);
        Assert.Equal(5, roommate.relationshipAndFavorite.GetFavoriteDegree);
        play.Do("press ChatPage/OpenContacts", "press ClosePhoePanel");
        // Reloading at year 1 day 1 keeps both contacts, but the once-only chats are not resent,
        // so nothing is queued.
        SaveAndContinue(play, 1, 1);
        Assert.Equal(2, IM.MailList.Count);
        Assert.Equal("", Today());
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }
}
