/// <summary>
/// Lesson requirement kinds; NoCondition is the default value 0.
/// </summary>
public enum LessonCondition
{
    NoCondition,
    OneSkill
}
