using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Each call gets its own temp directory, so a Play starts only from the prefs text passed
    /// here, written as key=value lines.
    /// </summary>
    static Play Open(string scene, string prefs = "")
    {
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        File.WriteAllText(Path.Combine(dir, "playerprefs.txt"), prefs);
        return new Play(scene, dir);
    }

    /// <summary>
    /// This is the printed prefix of the exchange panel's message Text, and tests append the
    /// expected message to it.
    /// </summary>
    const string Message = "[Canvas/EnterKeyPanel/ExchangeKeySystem/Message] ";

    [Fact]
    public void MenuPanelsAndNewGame()
    {
        Play play = Open("00-Menu");
        LoadGame menu = Find<LoadGame>();
        menu.OpenSelectCharacterPanel();
        Assert.Contains("[Canvas/SelectCharacterPanel/Title] 选择角色：皮皮", play.Do("wait 1"));
        menu.ReturnToMain();
        menu.OpenAchivementPanel();
        Assert.Contains("[Canvas/AchivementPanel/AchivementText] 达成的成就：", play.Do("wait 1"));
        // Each panel is opened after the previous one is closed, and the earlier panel's path must
        // be gone, so a close that left it in the scene fails here.
        Assert.Null(GameObject.Find("Canvas/SelectCharacterPanel"));
        menu.CloseAchivementPanel();
        menu.OpendCheckKeyPanel();
        Assert.Contains("查看兑换码获取教程", play.Do("wait 1"));
        Assert.Null(GameObject.Find("Canvas/AchivementPanel"));
        menu.NewGame();
        Assert.Contains("[Canvas/GameCover/Text1/Text] 高考结束了", play.Do("wait 3"));
        // ErrorCount also goes up when AddPersistentListener finds no such method, so zero shows
        // that every button binding in the scene resolved.
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void ContinueOnlyWithASaveAndQuit()
    {
        Open("00-Menu");
        Assert.Null(GameObject.Find("Canvas/Menu/Continue"));
        // The first Play has no save flag and shows no Continue button. The second is seeded with
        // the flag and must show it.
        Play play = Open("00-Menu", "有存档=1\n");
        Assert.Contains("[Canvas/Menu/Continue/Text] 继续游戏", play.All);
        Find<LoadGame>().EndGame();
        Assert.True(play.Player.Quitted);
    }

    /// <summary>
    /// Worked rows: level 3 after a finished game becomes 4 and the message shows; level 10 stays
    /// 10 with no message; a finished game with no stored level gives 2; with no prefs the level
    /// stays 0.
    /// </summary>
    [Theory]
    [InlineData("完成一局游戏=1\nPipiCharacterLevel=3\n", 4, true)]
    [InlineData("完成一局游戏=1\nPipiCharacterLevel=10\n", 10, false)]
    [InlineData("完成一局游戏=1\n", 2, false)]
    [InlineData("", 0, false)]
    public void AFinishedGameGrowsTheCharacterUpToTen(string prefs, int level, bool shown)
    {
        Assert.Equal(shown, Open("00-Menu", prefs).All.Contains("[Canvas/CharacterUpGradePanel/Text] 皮皮长大了一岁！"));
        Assert.Equal(level, PlayerPrefs.GetInt("PipiCharacterLevel"));
    }

    [Fact]
    public void SavedGameContinuesInANewProcess()
    {
        Play play = Play.NewGame(null, "音乐鉴赏");
        play.Sleep();
        // The purchase of 篮球 here is what IsCommodityOwn checks after the reload.
        play.Do("press OpenWeChat", "press OpenTaoBao", "press 篮球", "press Buy", "press Box/Close", "press ClosePanel", "press OpenKuaibao", "press 玩moba", "click", "click", "click", "press ClosePhoePanel");
        play.ReadChats();
        Character roommate = CharacterManager.Instance.GetCharacter("室友");
        // State is set straight on the singletons, so the round trip covers favour, the mail list,
        // health buffs, school year and thesis, not only what the UI changed.
        roommate.relationshipAndFavorite.FavoriteDegree = 30;
        InteractiveManager.Instance.MailListAdd(roommate);
        GlobalMemery.HealthBuffDic["感冒"] = 2;
        GameManager.Instance.CurrentSchoolYear = SchoolYear.第二学年;
        SubjectManager.Instance.selectedThesis = new SelectedThesis(SubjectManager.Instance.ThesisList[0]);
        // The properties are captured as JSON so they can be compared exactly after reloading.
        string properties = JsonUtility.ToJson(Player.Instance.playerPropertise);
        Assert.Contains("[Canvas/Menu/Continue/Text] 继续游戏", play.Do("press CloseMyTablePanel", "press OpenSettingPanel", "press SaveAndReturn", "wait 1"));
        Find<LoadGame>().Continue();
        Assert.Contains("好像做了一个梦", play.Do("wait 3"));
        // A second Play on the same DataPath opens the game scene from what the first one saved.
        Play again = new Play("01-Game", play.DataPath);
        Assert.Contains("好像做了一个梦", again.All);
        // A new game starts with 700 money (see StudentCardShowsThePlayer), and 600 is expected
        // after the purchases above.
        Assert.Equal((2, 90, SchoolYear.第二学年, 2, 600), (Timer.Instance.GetDay, Timer.Instance.GetActionPoint, GameManager.Instance.CurrentSchoolYear, GlobalMemery.HealthBuffDic["感冒"], Player.Instance.GetMoney));
        Assert.Equal(properties, JsonUtility.ToJson(Player.Instance.playerPropertise));
        Assert.Equal(30, CharacterManager.Instance.GetCharacter("室友").relationshipAndFavorite.GetFavoriteDegree);
        Assert.Contains(InteractiveManager.Instance.MailList, c => c.GetCharacterName == "室友");
        Assert.True(InteractiveManager.Instance.IsCommodityOwn("篮球"));
        Assert.Equal("音乐鉴赏", SubjectManager.Instance.SelectCourseThisSemester[0].GetSubjectName);
        Assert.Equal(SubjectManager.Instance.ThesisList[0].ThesisTitle, SubjectManager.Instance.selectedThesis.GetThesis.ThesisTitle);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    public void Dispose()
    {
        // The proxy variable and packageFor are process-wide, so without this reset a later test
        // would inherit this test's proxy or package.
        Environment.SetEnvironmentVariable("HTTP_PROXY", null);
        LoadGame.packageFor = PackageFor.ForKuaibao;
    }

    /// <summary>
    /// The proxy is set before Open so the scene starts with it, and null clears it. Then the key
    /// panel opens and "AB 12" is typed into its input field.
    /// </summary>
    static Play KeyPanel(string proxy, string prefs = "")
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
        Play play = Open("00-Menu", prefs);
        Find<LoadGame>().OpendCheckKeyPanel();
        play.Do("type InputField AB 12");
        return play;
    }

    [Fact]
    public void ServerRefusesAKeyAndASecondTryWaits()
    {
        // The port must match the proxy URL on the next line.
        using (ServerStandIn.Start(18089))
        {
            Play play = KeyPanel("http://127.0.0.1:18089");
            Find<ExchangeKeySystem>().TryExchange();
            // The first exchange is still pending when the button is pressed again, so the press
            // must be refused as not interactable.
            string shown = play.Do("press TryExchange", "wait 100");
            Assert.Contains("not interactable: TryExchange", shown);
            Assert.Contains(Message + "兑换失败！失败原因为:兑换码错误！", shown);
            Find<LoadGame>().GetKuaibaoExchange("AB12");
            Assert.Contains("log: php请求成功{\"code\":103}", play.Do("wait 100"));
        }
    }

    [Theory]
    [InlineData("", "兑换失败！失败原因为:找不到网络")]
    [InlineData("已兑换物品=1\n", "您已成功兑换，请勿重复兑换！")]
    public void OfflineOrExchangedIsRefused(string prefs, string message)
    {
        // The first row expects the no-network message, since nothing answers on port 1. The
        // second row expects the already-exchanged message. In both cases the confirm button must
        // be usable again afterwards.
        Play play = KeyPanel("http://127.0.0.1:1", prefs);
        Find<ExchangeKeySystem>().TryExchange();
        Assert.Contains(Message + message, play.Do("wait 100"));
        Assert.True(Find<ExchangeKeySystem>().ComfirmButton.interactable);
    }

    [Theory]
    [InlineData("108", "兑换码已经使用过！")]
    [InlineData("104", "104")]
    public void RefusalCodesAreNamed(string code, string reason)
    {
        // Code 108 maps to a named reason, while 104 is shown as the bare code.
        KeyPanel(null);
        ExchangeKeySystem keys = Find<ExchangeKeySystem>();
        keys.ExchangeFailure(code);
        Assert.Equal("兑换失败！失败原因为:" + reason, keys.Message.text);
    }

    [Fact]
    public void ToggleFlipsLinkAndReturnWork()
    {
        Play play = KeyPanel(null, "已兑换物品=1\n开启兑换功能=1\n");
        ExchangeKeySystem keys = Find<ExchangeKeySystem>();
        // The toggle starts on because the prefs seed the enabling key to 1, and each SetExchange
        // call flips the stored value.
        Assert.True(keys.toggle.isOn);
        keys.SetExchange();
        Assert.Equal(0, PlayerPrefs.GetInt("开启兑换功能"));
        keys.SetExchange();
        Assert.Equal(1, PlayerPrefs.GetInt("开启兑换功能"));
        keys.OpenExchangeUrl();
        Assert.Contains("url: https://m.3839.com/", play.All);
        keys.Return();
        play.Do("wait 1");
        Assert.Null(GameObject.Find("Canvas/EnterKeyPanel"));
    }

    /// <summary>
    /// Reads the alpha of the CanvasGroup on LoadGame's private splash animation field by
    /// reflection.
    /// </summary>
    static float SplashAlpha() => ((UIAnimation)typeof(LoadGame).GetField("SplashFor4399", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<LoadGame>())).GetComponent<CanvasGroup>().alpha;

    [Fact]
    public void Channel4399SplashOnceSdksGrowthAndLabel()
    {
        LoadGame.packageFor = PackageFor.For4399;
        // IsShowSplash is static and set only before the first Open, so the second Open at the end
        // sees whatever the first Play left in it.
        GlobalMemery.IsShowSplash = false;
        Play play = Open("00-Menu", "完成一局游戏=1\nPipiCharacterLevel=3\n");
        Assert.Contains("ad: AdUnion init", play.All);
        Assert.Contains("android: GetInstance.initSDK(currentActivity)", play.All);
        Assert.Equal(0f, SplashAlpha());
        Assert.Contains("[Canvas/CharacterUpGradePanel/Text] 皮皮长大了一岁！", play.Do("wait 1"));
        Assert.Equal(4, PlayerPrefs.GetInt("PipiCharacterLevel"));
        // Test2 is blocked while the level-up panel is up. Once that panel is pressed away, the
        // same button opens the purchase box without a payment.
        Assert.Contains("blocked", play.Do("press Test2"));
        Assert.Contains("android: purchase box shown, not paid", play.Do("press CharacterUpGradePanel", "press Test2"));
        Assert.Contains("[Canvas/HUD/4399] 4399版", play.Do("press NewGame", "wait 3"));
        Open("00-Menu");
        Assert.Equal(1f, SplashAlpha());
    }

    [Fact]
    public void AndroidTestButtonsPrintAndBuyNothing()
    {
        string shown = Play.NewGame(null, "音乐鉴赏").Do("press CloseMyTablePanel", "press OpenSettingPanel", "press Test1", "press Test2", "press Test3", "press Test4", "press Test5", "press Toast", "press Check");
        Assert.All(new[] { "initSDK(", "ShowBuyBox(", "showSDKVersion(", "StaticTest(", "MakeToast(", "IsSuccess(" }, c => Assert.Contains(c, shown));
        // Money stays at the new-game 700, which shows that none of the test buttons bought
        // anything.
        Assert.Equal(700, Player.Instance.GetMoney);
    }

    [Fact]
    public void StudentCardShowsThePlayer()
    {
        Play play = Play.NewGame(null, "音乐鉴赏");
        string shown = play.Do("press CloseMyTablePanel", "press OpenStudentCardPanel");
        Assert.Contains("[Canvas/StudentCard/Money] 金钱：700", shown);
        Assert.Contains("[Canvas/StudentCard/Propertise] 智商：10  情商：10  意志力：10  幸运：10", shown);
        play.Do("press CloseStudentCardPanel");
        Assert.Null(GameObject.Find("Canvas/StudentCard"));
    }
}
