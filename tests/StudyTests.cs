/*
 * Drives studying, exams, year ends and the thesis, both through UI presses and by calling
 * SubjectManager directly. Learn builds the press sequence for studying one subject n times, and
 * EndYear sleeps to exam day and passes the vacation into the next year. Get looks subjects up by
 * name across the current and all-course lists. Several tests check worked numbers such as scores,
 * grade averages, scholarships and action points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StudyTests
{
    static SubjectManager Sm => SubjectManager.Instance;
    /// <summary>
    /// Repeats the sequence c n times in a flat array; R(2, "a", "b") gives a b a b.
    /// </summary>
    static string[] R(int n, params string[] c) => Enumerable.Repeat(c, n).SelectMany(x => x).ToArray();
    /// <summary>
    /// Opens the book panel, studies s n times with two clicks after each, and closes the panel.
    /// </summary>
    static string[] Learn(string s, int n) => R(1, "press OpenMyBookPanel").Concat(R(n, "press " + s, "click", "click")).Append("press CloseMyBookPanel").ToArray();
    /// <summary>
    /// Searches SubjectList first and then AllCourseList; First throws if neither holds the name.
    /// </summary>
    static Subject Get(string name) => Sm.SubjectList.Concat(Sm.AllCourseList).First(s => s.GetSubjectName == name);
    static string Names(IEnumerable<Subject> l) => string.Join(" ", l.Select(s => s.GetSubjectName));

    /// <summary>
    /// Nine nights reach exam day; the presses then pass the result, the vacation and the new
    /// year's opening words.
    /// </summary>
    static string EndYear(Play p, int days = 9) => p.Sleep(days) + p.Do("wait 1", "press ShowVocation", "press Continue", "click", "click", "click");

    [Fact]
    public void SleepingInBedEndsTheDay()
    {
        Play p = Play.NewGame();
        p.Do(Learn("大学英语", 1));
        // Sleep shows the next day's text before the click, and the click shows the new day with
        // points back at 110/110.
        Assert.Contains("本学年第2天", p.Do("press CloseMyTablePanel", "click MyBed", "press Sleep"));
        string s = p.Do("click");
        Assert.Contains("Day] 第2天", s);
        Assert.Contains("ActionPoint] 行动力：110/110", s);
        Assert.Contains("Day] 第3天", p.Sleep());
        Assert.Equal("第一学年", Play.Text("Canvas/HUD/Clock/Year"));
    }

    [Fact]
    public void ExamDayThenNextYear()
    {
        Play p = Play.NewGame(null, "程序设计基础");
        p.Do(Learn("大学英语", 4));
        Assert.Contains("考试日", p.Sleep(9));
        // With English studied 4 times and two courses left unstudied, rank 15 earns no
        // scholarship and two courses fail.
        Assert.Equal("你的排名为：15\n你获得的奖学金：无=0\n这学期没通过的课：2门", Play.Text("Canvas/ExamPanel/ResultText"));
        Assert.Equal("高等数学 程序设计基础", Names(Sm.SubjectThatNoPass));
        Assert.Contains("假期到了", p.Do("press ShowVocation"));
        string s = p.Do("press Continue");
        Assert.Contains("新学年第1天", s);
        Assert.Contains("Year] 第二学年", s);
        // The second year offers these four courses on the computer.
        Assert.Equal("工程制图 理论力学 数据结构 音乐鉴赏", string.Join(" ", GameObject.Find("Canvas/MyComputerPanel/Content").GetComponentsInChildren<UnityEngine.UI.Button>().Select(b => b.name)));
    }

    [Fact]
    public void FourFailuresLoseTheGame()
    {
        Play p = Play.NewGame(null, "程序设计基础", "音乐鉴赏");
        p.Sleep(9);
        // A run in which courses fail ends at the menu, and the save flag is cleared.
        Assert.Contains("Menu/NewGame", p.Do("press Continue"));
        Assert.Equal(0, PlayerPrefs.GetInt("有存档"));
    }

    [Fact]
    public void CoursesAreChosenOnTheComputerFirst()
    {
        Play p = new Play("01-Game");
        p.Do("click", "click", "click", "click");
        Assert.Contains("课还没选好呢，怎么学习啊。", p.Do("press OpenMyBookPanel"));
        // Pressing 程序设计基础 twice selects it and then unselects it, so only 音乐鉴赏 is taken.
        p.Do("click", "press 音乐鉴赏", "press 程序设计基础", "press 程序设计基础");
        Assert.Equal("音乐鉴赏（已选）", Play.Text("Canvas/MyComputerPanel/Content/音乐鉴赏/Text"));
        p.Do("press FinishSelectCourse");
        Assert.False(MyComputerPanel.IsSelectCourSystemActive);
        Assert.Equal("音乐鉴赏", Names(Sm.SelectCourseThisSemester));
    }

    [Fact]
    public void FinishingACourse()
    {
        Play p = Play.NewGame(null, "音乐鉴赏");
        string s = p.Do(Learn("音乐鉴赏", 4));
        Assert.Contains("Reward] 心情:1每天  魅力:1每天", s);
        // Four studies finish the course, adding its daily gains and the listed one-time rewards.
        Assert.Contains("(心情+1，魅力+1，心情+37，魅力+12)", s);
        Assert.Contains(Get("音乐鉴赏"), Sm.FinishSubjectList);
        int charm = Player.Instance.playerPropertise.Charm;
        p.Sleep();
        // The daily charm gain adds 1 on the next day.
        Assert.Equal(charm + 1, Player.Instance.playerPropertise.Charm);
    }

    [Fact]
    public void GradeTableShowsLastYearsAverage()
    {
        Play p = Play.NewGame();
        p.Do(Learn("大学英语", 4));
        EndYear(p);
        p.Do("press FinishSelectCourse", "press OpenSubjectTable");
        // The expected average is English's score times 2 over 6.
        Assert.Equal("各学期总绩点" + Get("大学英语").GetScore * 2 / 6, Play.Text("Canvas/SubjectTable/TotalGradePoint"));
    }

    [Fact]
    public void ThesisDefenseCertificateAndMenu()
    {
        Play p = Play.NewGame();
        p.Do(Learn("大学英语", 5));
        p.Sleep();
        p.Do(Learn("大学英语", 2));
        EndYear(p, 8);
        // Each new year begins with course selection still open, so FinishSelectCourse comes
        // first.
        p.Do(Learn("工程制图", 4).Prepend("press FinishSelectCourse").ToArray());
        EndYear(p);
        p.Do(Learn("建筑设计基础", 5).Prepend("press FinishSelectCourse").ToArray());
        p.Sleep();
        p.Do(Learn("建筑设计基础", 1));
        EndYear(p, 8);
        // The first press on a thesis only opens it; the second shows its details.
        Assert.Contains("再点一次打开看看", p.Do("press 城市地下管廊施工管理"));
        Assert.Contains("关键词：地下管廊", p.Do("press 城市地下管廊施工管理"));
        p.Do("press ChooseThesis", "press OpenThesisPanel", "press 收集资料", "press 归纳总结", "press ComfirmThesisAction");
        Assert.Contains("10Pt的资料分，增加了10Pt的归纳分", p.Do("click", "click"));
        Assert.Contains("答辩日", p.Sleep(9));
        string s = p.Do("press Answer3", "press Answer1", "press Answer3", "wait 12");
        Assert.Contains("修了2的学分，其中2获得了优秀", s);
        // The output holds a literal backslash-n in front of the record text.
        Assert.Contains("GradeText] 毕业总分：505\\n新纪录！", s);
        Assert.Contains("Menu/NewGame", p.Do("press GameEnd"));
        Assert.Equal(0, ConsolePlayer.ErrorCount);
    }

    [Fact]
    public void DefenseWithoutThesisStillCertifies()
    {
        string d = Directory.CreateTempSubdirectory("game").FullName;
        File.WriteAllText(d + "/playerprefs.txt", "有存档=1");
        // A save at year 4 day 9 with the save flag set loads straight into the last day, so one
        // sleep reaches the defense without a chosen thesis.
        File.WriteAllText(d + "/gamesave.save", "{\"BuffList\":[],\"CurrentYear\":4,\"Day\":9}");
        Play p = new Play("01-Game", d);
        Assert.Contains("毕业总分：0", p.Do("click", "click", "press CloseMyTablePanel", "click MyBed", "press Sleep", "click", "wait 10"));
    }

    [Fact]
    public void CourseOrderAndPrerequisites()
    {
        Play.NewGame();
        // Courses are added to the semester by hand; the sort then orders all courses by level.
        Sm.SelectCourseThisSemester.AddRange(new[] { (Course)Get("程序设计基础"), (Course)Get("摄影艺术") });
        Assert.Equal("人工智能导论 数据结构 摄影艺术 程序设计基础 音乐鉴赏", Names(Sm.SortingCourseByLevel(new List<Course>(Sm.AllCourseList))));
        Sm.NextSemester();
        Assert.Equal("程序设计基础", Names(Sm.PassCourseList));
    }

    [Fact]
    public void ARefusedThesisDayIsDroppedSoADayThatFitsCanBeQueued()
    {
        Play p = Play.NewGame();
        Sm.selectedThesis = new SelectedThesis(Sm.ThesisList[0]);
        p.Do(R(6, "press 收集资料").Prepend("press OpenThesisPanel").ToArray());
        // Six 收集资料 steps are refused for lack of points and dropped from the queue, so a single
        // one can be queued after.
        Assert.Contains("行动力不够做这么多事了……", p.Do("press ComfirmThesisAction", "click"));
        p.Do("press 收集资料", "press ComfirmThesisAction");
        // That single step costs 20, leaving 90 of 110.
        Assert.Equal(90, Timer.Instance.GetActionPoint);
    }

    [Fact]
    public void StudyRefusals()
    {
        Play p = Play.NewGame(null, "音乐鉴赏");
        p.Do(Learn("音乐鉴赏", 4));
        p.Do("click", "click", "click", "press OpenMyBookPanel");
        Assert.Contains("这门课已经完全掌握了。", p.Do("press 音乐鉴赏"));
        p.Do("click", "press 高等数学", "click", "click");
        // After finishing 音乐鉴赏, one 高等数学 study leaves its mastery at 10 and 10 points, too few for
        // another.
        Assert.Equal(10, Get("高等数学").GetMasteryLevel);
        Assert.Contains("行动力不够了，学不动了……", p.Do("press 高等数学"));
        Assert.Equal(10, Timer.Instance.GetActionPoint);
    }

    [Fact]
    public void ExamGradesFailuresAndScholarships()
    {
        Play.NewGame();
        Subject easy = Get("大学英语"), hard = Get("高等数学");
        // Seven studies give 100 (优); five give 50 (不及格), which puts that subject in
        // SubjectThatNoPass.
        for (int i = 0; i < 7; i++) easy.Learn();
        for (int i = 0; i < 5; i++) hard.Learn();
        easy.Exam();
        hard.Exam();
        Assert.Equal((100, SubjectRate.优, 50, SubjectRate.不及格), (easy.GetScore, easy.GetSubjectRate(), hard.GetScore, hard.GetSubjectRate()));
        Assert.Equal(new[] { hard }, Sm.SubjectThatNoPass);
        // Scholarship marks: 90 gives 2000, 85 gives 1000, 84 and 80 give 500, and 79 gives
        // nothing.
        Assert.Equal(new[] { 2000, 1000, 500, 500, 0 }, new[] { 90, 85, 84, 80, 79 }.Select(a => { ExamResult r = new ExamResult(a, 0); r.DetermineScholarship(); return (int)r.scholarship; }));
    }

    [Fact]
    public void GradeAverageAndThesisPoints()
    {
        Play.NewGame();
        foreach ((string name, int times) in new[] { ("高等数学", 5), ("大学英语", 3), ("工程制图", 2), ("理论力学", 1), ("材料力学", 8) })
        {
            Subject s = Get(name);
            for (int i = 0; i < times; i++) s.Learn();
            s.Exam();
        }
        GameManager.Instance.CurrentSchoolYear = SchoolYear.第三学年;
        // In the third year the five examined subjects average 31.
        Assert.Equal(31f, Sm.CaculateTotalGradePoint());
        Sm.DetermineThesis(Sm.ThesisList[0]);
        Sm.DoThesisAction(new List<ThesisAction> { ThesisAction.收集资料, ThesisAction.收集资料, ThesisAction.整理分析 });
        // Two 收集资料 and one 整理分析 give 32 thesis points, compared to 3 decimal places.
        Assert.Equal(32f, Sm.selectedThesis.GetThesisPoint, 3);
    }
}
