/*
 * Tests the world scenes: walking to things and opening their panels, people's option boxes with
 * costs, favour and unlock conditions, the map and its action-point cost, ranked games, and which
 * labels each place shows on a given day. Most checks read the printed UI paths, and the helpers
 * read points, favour and whether a label object exists. Action points start at 110, so several
 * expected values are that amount minus the listed costs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static int AP => Timer.Instance.GetActionPoint;
    static int Favour(string who) => CharacterManager.Instance.GetCharacter(who).relationshipAndFavorite.GetFavoriteDegree;
    /// <summary>
    /// True when an active object with that name or path exists in the scene.
    /// </summary>
    static bool Shown(string label) => GameObject.Find(label) != null;

    [Fact]
    public void WalkingStopsAtThingsAndTheyOpenTheirPanels()
    {
        Play play = Play.NewGame();
        play.Do("press CloseMyTablePanel", "click 窗户");
        // Clicking the window walks the player to x 150, and clicking the bed from there does not
        // move the player.
        Assert.Equal(150f, Player.Instance.transform.position.x);
        Assert.Contains("[Canvas/MyBedPanel/Sleep/Text] 睡觉", play.Do("click MyBed"));
        Assert.Equal(150f, Player.Instance.transform.position.x);
        play.Do("press CloseMyBedPanel", "click MyTable");
        Assert.NotNull(GameObject.Find("Canvas/MyTablePanel"));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void ClickingAPersonOffersOptionsAndAnActivityRaisesFavourThenTheBoxHides()
    {
        Play play = Play.NewGame();
        string shown = play.Do("press CloseMyTablePanel", "click 室友");
        // Option2 costs 50 money, and Option3 is locked behind 智商>50.
        Assert.Contains("[Canvas/OptionBox/Option2/MoneySpend/Text] 50", shown);
        Assert.Contains("[Canvas/OptionBox/Option3/Condition] 智商>50解锁", shown);
        Assert.Contains("not interactable", play.Do("press Option3"));
        shown = play.Do("press Option1", "click", "click");
        Assert.Contains("[World/寝室/室友/Heart] 5", shown);
        Assert.Contains("[Canvas/CharacterWord/Content] (好感度+5)", shown);
        // The activity adds 5 favour and costs 10 of the 110 points.
        Assert.Equal(100, AP);
        play.Do("click");
        // After the last click the option box is moved to y = -1000 and its options are not
        // interactable.
        Assert.True(new Vector3(0, -1000, 0).Equals(GameObject.Find("OptionBox").transform.localPosition));
        Assert.Contains("not interactable", play.Do("press Option1"));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void FavourAtTheFriendMarkMakesAWeChatContact()
    {
        Play play = Play.NewGame();
        play.Do("press CloseMyTablePanel");
        string[] meal = { "click 室友", "press Option2", "click", "click", "click" };
        play.Do(meal);
        Assert.DoesNotContain("成为了好友", play.Do(meal));
        // The third meal raises favour to the friend mark and adds the roommate to WeChat; three
        // meals at 50 leave 700 - 150 = 550.
        Assert.Contains("[Canvas/CharacterWord/Content] 和室友成为了好友！", play.Do(meal));
        Assert.Equal(550, Player.Instance.GetMoney);
        Assert.Contains("[Canvas/PhonePanel/ContactsPage/室友/Text] 室友", play.Do("click", "press OpenWeChat"));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void TheMapTakesThePlayerToAnotherPlaceForActionPoints()
    {
        Play play = Play.NewGame();
        // The map is blocked while the desk panel is open.
        Assert.Contains("blocked", play.Do("press OpenMap"));
        play.Do("press CloseMyTablePanel");
        Assert.Contains("[Canvas/PhonePanel/MapPage/操场/Text] 操场", play.Do("press OpenMap"));
        play.Do("press 操场");
        Assert.Equal("操场", PlaceManager.Instance.CurrentPlace.PlaceName);
        Assert.Null(GameObject.Find("Canvas/PhonePanel"));
        // The trip closes the phone and costs 10 points.
        Assert.Equal(100, AP);
        Assert.Contains("[Canvas/OptionBox/Option1/Name] 跑步", play.Do("click 跑道"));
        Assert.Contains("跑了几圈", play.Do("press Option1"));
        Assert.Contains("not interactable", play.Do("click", "click", "press Option1"));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void ARankedGameSpendsActionPointsAndAPromotionIsSaid()
    {
        Play play = Play.NewGame();
        InteractiveManager im = InteractiveManager.Instance;
        // With a win rate of 0, a ranked game is lost, takes 20 points and adds no win points.
        im.WinRate = 0;
        Assert.Contains("输了一局排位……", play.Do("press 排位"));
        Assert.Equal(90, AP);
        Assert.Equal(0, im.WinPoint);
        im.WinRate = 100;
        im.WinPoint = 75;
        // With a 100% win rate and 75 win points, the +25 win reaches 白银, whose effect sets the
        // daily wisdom gain to 10.
        string shown = play.Do("click", "press 排位", "click", "click");
        Assert.Contains("赢了！升到白银了！", shown);
        Assert.Contains("段位效果：智力+10/天", shown);
        Assert.Contains("(胜点+25)", shown);
        Assert.Equal(10, Player.Instance.playerPropertise.WisdomGainEveryday);
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void AnOptionUnlocksOnlyAboveEachOfItsMarks()
    {
        Play play = Play.NewGame();
        // An added fifth option needs favour above 4 and wisdom above 50, and its activity is the
        // 聊天 one.
        OptionInfo info = new OptionInfo { OptionOrder = 4, OptionName = "借笔记", InfoType = NpcLabelType.Character, CharacterOrItemName = "室友", ActivityName = "聊天", optionConditionType = OptionConditionType.TwoPropertise, PropertiseOne = PlayerPropertiseName.CharacterRelationship, propertiseOneMinValue = 4, PropertiseTwo = PlayerPropertiseName.Wisdom, propertiseTwoMinValue = 50 };
        GameObject.Find("室友").GetComponent<NpcLabel>().OptionInfoList.Add(info);
        // The test relies on this +40 reaching the 50 mark without passing it; one more point at
        // 758 unlocks both options.
        Player.Instance.playerPropertise.GainWisdom(40);
        Assert.Contains("[Canvas/OptionBox/Option4/Condition] 好感度>4且智商>50解锁", play.Do("press CloseMyTablePanel", "click 室友"));
        play.Do("press Option1", "click", "click", "click", "click 室友");
        Assert.Contains("not interactable", play.Do("press Option3"));
        Assert.Contains("not interactable", play.Do("press Option4"));
        Player.Instance.playerPropertise.GainWisdom(1);
        Assert.Contains("[Canvas/OptionBox/Option3/Name] 一起学习", play.Do("click 室友"));
        Assert.Contains("[Canvas/OptionBox/Option4/Name] 借笔记", play.All);
        play.Do("press Option4");
        // 5 favour from Option1 plus 5 from the 聊天 activity.
        Assert.Equal(10, Favour("室友"));
    }

    [Fact]
    public void AnActivityIsRefusedWithoutMoneyOrActionPoints()
    {
        Play play = Play.NewGame();
        // Leaves 40 money, less than the 50 the meal costs.
        Player.Instance.TrySpendMoney(660);
        play.Do("press CloseMyTablePanel", "click 室友");
        Assert.Contains("钱不够了……", play.Do("press Option2"));
        Timer.Instance.ActionPointComsume(100);
        Assert.Contains("行动力不够了……", play.Do("click", "press Option2"));
        // Neither refusal spends anything: money stays at 40, points at 10 and favour at 0.
        Assert.Equal(40, Player.Instance.GetMoney);
        Assert.Equal(10, AP);
        Assert.Equal(0, Favour("室友"));
    }

    [Fact]
    public void TravelCostsHalfWithTheBikeAndIsRefusedWithoutActionPoints()
    {
        string data = Directory.CreateTempSubdirectory("game").FullName;
        // The exchange flags give the scooter, which halves travel costs.
        File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "已兑换物品=1\n开启兑换功能=1\n");
        Play play = Play.NewGame(data);
        play.Do("press CloseMyTablePanel", "press OpenMap", "press 图书馆");
        // The trip costs 5 instead of 10, leaving 105.
        Assert.Equal(105, AP);
        Timer.Instance.ActionPointComsume(101);
        // Four points are too few for the 5-point trip, so the player stays at the library.
        Assert.Contains("行动力不够了……", play.Do("press OpenMap", "press 操场"));
        Assert.Equal("图书馆", PlaceManager.Instance.CurrentPlace.PlaceName);
        Assert.Equal(4, AP);
    }

    [Fact]
    public void LabelsShowByTheirRulesForTheDay()
    {
        Play play = Play.NewGame();
        // Travels by map to the named place.
        void Go(string place) => play.Do("press OpenMap", "press " + place);
        // Returns to the dorm to sleep, then answers the day's chats and closes the desk, leaving
        // the player ready at the dorm.
        void Sleep(int days)
        {
            Go("寝室");
            play.Sleep(days);
            play.ReadChats();
            play.Do("press CloseMyTablePanel");
        }
        Assert.Equal("社团招新", Play.Text("Canvas/HUD/Clock/DayEvent"));
        play.Do("press CloseMyTablePanel");
        Go("操场");
        Assert.True(Shown("跑道") && Shown("篮球赛"));
        // The stray cat is shown only when the place's random value is above 4.
        Assert.Equal(GlobalMemery.PlaceRandomValueList["流浪猫"] > 4, Shown("流浪猫"));
        Go("图书馆");
        Assert.True(Shown("苏珊") && Shown("借阅记录"));
        // Three nights later 苏珊 and the basketball match are gone.
        Sleep(3);
        Go("图书馆");
        Assert.False(Shown("苏珊"));
        Go("操场");
        Assert.False(Shown("篮球赛"));
        Sleep(1);
        Go("图书馆");
        // On day 5 the library is closed: 苏珊 is back, but the borrow-record label is not shown.
        Assert.Equal(5, Timer.Instance.GetDay);
        Assert.Equal("图书馆闭馆", Play.Text("Canvas/HUD/Clock/DayEvent"));
        Assert.True(Shown("苏珊"));
        Assert.False(Shown("借阅记录"));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }
}
