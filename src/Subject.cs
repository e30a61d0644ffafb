/*
 * Models one subject. Learn raises mastery in steps that shrink as difficulty grows. When mastery
 * first reaches 100, the subject subscribes to the Timer's daily event to grant attribute rewards
 * each day, and loading a save restores that subscription. Exam turns mastery into a score and
 * records failures in SubjectManager, and GetSubjectRate maps the score to a grade band.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 一门科目：学分、难度、掌握度、考试成绩和学习奖励
/// </summary>
[Serializable]
public class Subject
{
    private string subjectName;
    private SubjectType subjectType;
    private int credit;
    private int semester;
    private int difficulty;
    //科目依赖的属性
    private List<PropertiseAndValue> propertiseReward;
    //每学一次返回的属性，学满以后每天都返回
    private List<PropertiseAndValue> learnReturnPropertise;
    private string finishWord;
    //学满时额外返回一次的属性
    private List<PropertiseAndValue> learnAdditionReturnPropertise;

    //掌握度 0~100
    private int masteryLevel;
    private int score;

    public Subject(string name, SubjectType type, int credit, int semester, int difficulty, List<PropertiseAndValue> reward, List<PropertiseAndValue> learnReturn, string finishWord, List<PropertiseAndValue> learnAdditionReturn)
    {
        subjectName = name;
        subjectType = type;
        this.credit = credit;
        this.semester = semester;
        this.difficulty = difficulty;
        propertiseReward = reward;
        learnReturnPropertise = learnReturn;
        this.finishWord = finishWord;
        learnAdditionReturnPropertise = learnAdditionReturn;
    }

    public string GetSubjectName { get { return subjectName; } }
    public int GetCredit { get { return credit; } }
    public int GetSemester { get { return semester; } }
    public int GetDifficulty { get { return difficulty; } }
    public int GetMasteryLevel { get { return masteryLevel; } }
    public int GetScore { get { return score; } }
    public string GetFinishWord { get { return finishWord; } }
    public List<PropertiseAndValue> GetLearnReturnPropertise { get { return learnReturnPropertise; } }
    public List<PropertiseAndValue> GetLearnAdditionReturnPropertise { get { return learnAdditionReturnPropertise; } }
    public List<PropertiseAndValue> FinishPropertiseReward { get { return learnReturnPropertise; } }

    //学习一次：越难的课涨得越少，刚学满时开始每天给奖励
    public void Learn()
    {
        // Once mastery is full, learning does nothing, so the daily reward subscription is added
        // only once.
        if (masteryLevel == 100)
        {
            return;
        }
        // This is integer division: difficulty 3 adds 10 and difficulty 4 adds 7, while difficulty
        // 1 reaches 100 in four calls (30, 60, 90, 100).
        masteryLevel = Mathf.Min(100, masteryLevel + 30 / difficulty);
        if (masteryLevel == 100)
        {
            Timer.Instance.AfterDayPassEvent += GainFinishReward;
        }
    }

    //读档以后，学满的科目继续每天给奖励
    [OnDeserialized]
    private void AfterLoad(StreamingContext context)
    {
        if (masteryLevel == 100)
        {
            // The subscription lives on Timer, not in the subject's saved fields, so it must be
            // added again here, and Timer.Instance must exist when a save is loaded.
            Timer.Instance.AfterDayPassEvent += GainFinishReward;
        }
    }

    private void GainFinishReward()
    {
        foreach (var reward in FinishPropertiseReward)
        {
            Player.Instance.playerPropertise.GainPropertise(reward.propertyName, reward.value);
        }
    }

    //考试：掌握度就是底分，及格的再有一点发挥；不及格的记进挂科
    public void Exam()
    {
        if (masteryLevel < 60)
        {
            score = masteryLevel;
            // A failing score equals mastery exactly, with no random bonus.
            SubjectManager.Instance.SubjectThatNoPass.Add(this);
        }
        else
        {
            // The int overload of Random.Range excludes its upper bound, so 0 to 5 is added, and
            // mastery 98 plus 5 is capped at 100.
            score = Mathf.Min(100, masteryLevel + Random.Range(0, 6));
        }
    }

    public SubjectRate GetSubjectRate()
    {
        // A score of 85 falls through to 良.
        if (score >= 90)
            return SubjectRate.优;
        if (score >= 80)
            return SubjectRate.良;
        if (score >= 70)
            return SubjectRate.中;
        if (score >= 60)
            return SubjectRate.及格;
        return SubjectRate.不及格;
    }
}
