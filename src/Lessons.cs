/// <summary>
/// 书院里的一节课和上课条件
/// </summary>
public class Lessons
{
    public string LessonName;
    /// <summary>
    /// Which entry rule applies to this lesson.
    /// </summary>
    public LessonCondition lessonCondition;
    public SkillType SkiilNeeded;
    public int SkillValue;
    public int priority;
}
