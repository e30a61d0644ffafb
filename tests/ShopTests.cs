/*
 * Tests the shop reached through the phone: listing, buying with money, refusals, getting items by
 * watching ads, and which items and effects carry into a new game or come from PlayerPrefs flags.
 * Action-point ads and a second ad channel are covered too. Runs share static state, so the
 * channel test restores LoadGame.packageFor in a finally block.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Asks InteractiveManager whether the named item is owned.
    /// </summary>
    static bool Owned(string name) => InteractiveManager.Instance.IsCommodityOwn(name);

    [Fact]
    public void ShopListsTheItemsAndBuysOneWithMoneyFromATransfer()
    {
        Play play = Play.NewGame();
        string shown = play.Do("press OpenWeChat", "press OpenTaoBao");
        Assert.Contains("CatogeryTitle(Clone)/Text] 3、生活用品", shown);
        Assert.Contains("篮球/Effect] 魅力+5", shown);
        shown = play.Do("press 篮球", "press Buy");
        // Buying 篮球 drops money from 700 to 600, so it costs 100.
        Assert.Contains("[Canvas/HUD/Money] 金钱：600", shown);
        Assert.Contains("篮球/Owned] 已拥有", shown);
        shown = play.Do("press Close", "press ClosePanel", "press ClosePhoePanel", "press CloseMyTablePanel", "press OpenStudentCardPanel");
        // The basketball's charm +5 shows on the student card as 15.
        Assert.Contains("情商：15", shown);
        Assert.Contains("购物狂", AchivementSystem.Instance.AchivementList);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void TooDearIsSaidAndNotBoughtAndAnOwnedItemCannotBeBoughtAgain()
    {
        Play play = Play.NewGame();
        string shown = play.Do("press OpenWeChat", "press OpenTaoBao", "press 爱尼玛电动车", "press Buy");
        Assert.Contains("钱不够了……", shown);
        Assert.Equal(700, Player.Instance.GetMoney);
        Assert.False(Owned("爱尼玛电动车"));
        // Without the scooter the travel reduction factor stays 0, and no achievement has been
        // earned.
        Assert.Equal(0f, PlaceManager.Instance.行动力减少系数);
        Assert.Empty(AchivementSystem.Instance.AchivementList);
        // The lamp is bought once, for 700 - 580 = 120; the second Buy press on the owned item is
        // not interactable.
        Assert.Contains("not interactable: Buy", play.Do("click", "press Close", "press 台灯", "press Buy", "press Buy"));
        Assert.Equal(580, Player.Instance.GetMoney);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void AdsGiveEachItemWithItsEffectAndSkatesAndScaleComeBackNextGame()
    {
        Play play = Play.NewGame();
        play.Do("press OpenWeChat", "press OpenTaoBao");
        PlayerPropertise p = Player.Instance.playerPropertise;
        InteractiveManager im = InteractiveManager.Instance;
        int win = im.WinRate, book = im.FindGoodBookRate;
        foreach (string item in new[] { "爱尼玛电动车", "轮滑鞋", "篮球", "体重秤", "台灯", "电竞耳机", "西装" })
        {
            // Each item is got through the ads panel: two watch presses with a wait between them,
            // then the item must read as owned.
            Assert.Contains(item + "/Owned] 已拥有", play.Do("press " + item, "press OpenAdsPanel", "press AdsBox/WatchAds", "wait 1", "press AdsBox/WatchAds", "press Close"));
        }
        // The scooter halves travel, the listed effects are applied, and money is unchanged at 700
        // because nothing was paid.
        Assert.Equal(0.5f, PlaceManager.Instance.行动力减少系数);
        Assert.Equal((2, 2, 15, win + 10, book + 10, 10), (p.HealthGainEveryday, p.HappinessGainEveryday, p.GetCharm, im.WinRate, im.FindGoodBookRate, Player.Instance.PartTimeJobEffecien));
        Assert.Equal(700, Player.Instance.GetMoney);

        // A new game on the same data folder keeps the skates and the scale but not the basketball
        // or the scooter. Charm falls back to 10 without the basketball's +5, and the achievement
        // stays.
        Play.NewGame(play.DataPath);
        Assert.True(Owned("轮滑鞋") && Owned("体重秤"));
        Assert.False(Owned("篮球") || Owned("爱尼玛电动车"));
        p = Player.Instance.playerPropertise;
        Assert.Equal((2, 2, 10), (p.HealthGainEveryday, p.HappinessGainEveryday, p.GetCharm));
        Assert.Contains("购物狂", AchivementSystem.Instance.AchivementList);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void ExchangeFlagsGiveTheScooterAtANewGameAndAdFlagsGiveTheirItemOnLoad()
    {
        string path = Directory.CreateTempSubdirectory("game").FullName;
        // PlayerPrefs are read from playerprefs.txt in the data folder. These two flags give the
        // scooter at a new game.
        File.WriteAllText(path + "/playerprefs.txt", "已兑换物品=1\n开启兑换功能=1\n");
        Play play = Play.NewGame(path);
        Assert.True(Owned("爱尼玛电动车"));
        play.Do("press OpenSettingPanel", "press SaveAndReturn", "wait 3");
        // The ad flag for the scale is added after saving, and the scale is granted on the next
        // load together with its happiness gain.
        File.AppendAllText(path + "/playerprefs.txt", "看广告兑换成功体重秤=1\n");
        play = new Play("01-Game", path);
        play.Do("wait 2");
        Assert.True(Owned("体重秤") && Owned("爱尼玛电动车"));
        Assert.Equal((0.5f, 2), (PlaceManager.Instance.行动力减少系数, Player.Instance.playerPropertise.HappinessGainEveryday));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void AnAdGivesAHundredActionPointsThreeTimesAYear()
    {
        Play play = Play.NewGame();
        play.Do("press CloseMyTablePanel");
        for (int i = 0; i < 10; i++)
        {
            // Ten trips at 10 points each leave 10 of the 110 points.
            play.Do("press OpenMap", "press 图书馆");
        }
        Assert.Equal(10, Timer.Instance.GetActionPoint);
        string shown = play.Do("press OpenActionAdsPanel", "press WatchAds");
        // One ad adds 100 points up to 110/110 and lowers the yearly count from 3 to 2. Three more
        // presses use up the count and then get the refusal.
        Assert.Contains("本学年还剩3次", shown);
        Assert.Contains("行动力：110/110", shown);
        Assert.Contains("本学年还剩2次", shown);
        shown = play.Do("press WatchAds", "press WatchAds", "press WatchAds");
        Assert.Contains("本学年还剩0次", shown);
        Assert.Contains("这学年的广告已经看完了……", shown);
        Assert.Equal(0, GameManager.Instance.AdsHasShow);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void The4399ChannelRewardsThroughItsVideoAndTheMenuShowsTheAchievement()
    {
        // The channel is a static field, so the finally block restores it for later tests.
        LoadGame.packageFor = PackageFor.For4399;
        try
        {
            Play play = Play.NewGame();
            Assert.True(GameObject.Find("Canvas/HUD/4399").activeInHierarchy);
            string shown = play.Do("press OpenWeChat", "press OpenTaoBao", "press 轮滑鞋", "press OpenAdsPanel", "press AdsBox/WatchAds");
            // On this channel the ad plays as a video through AdUnion, and its reward sets the
            // PlayerPrefs flag for the skates.
            Assert.Contains("ad: AdUnion video", shown);
            Assert.True(Owned("轮滑鞋"));
            Assert.Equal(1, PlayerPrefs.GetInt("看广告兑换成功轮滑鞋"));
            play.Do("wait 1", "press Close", "press ClosePanel", "press ClosePhoePanel", "press OpenActionAdsPanel", "press WatchAds");
            Assert.Equal(2, GameManager.Instance.AdsHasShow);
            // Loading the menu scene on the same data folder shows the achievement earned in the
            // game.
            play = new Play("00-Menu", play.DataPath);
            Assert.Contains("购物狂", play.Do("wait 5", "press OpenAchivementPanel"));
            Assert.Equal(0, ConsolePlayer.ErrorCount);
        }
        finally
        {
            LoadGame.packageFor = PackageFor.ForKuaibao;
        }
    }
}
