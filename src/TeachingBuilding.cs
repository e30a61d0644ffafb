/// <summary>
/// 教学楼：记着今天有没有学过课
/// </summary>
public class TeachingBuilding
{
    //上一次学习的学年和天
    private SchoolYear learnedYear;
    /// <summary>
    /// Before LearnLesson runs, the year is 0, which matches no named year, so the check is false.
    /// </summary>
    private int learnedDay;

    public bool HadLearnedLessonToday
    {
        // Both must match, so the same day number in another year does not count.
        get { return learnedYear == GameManager.Instance.CurrentSchoolYear && learnedDay == Timer.Instance.GetDay; }
    }

    public void LearnLesson()
    {
        learnedYear = GameManager.Instance.CurrentSchoolYear;
        learnedDay = Timer.Instance.GetDay;
    }
}
