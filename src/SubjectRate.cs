//成绩等级，数值越大越好，毕业积分按它加倍
public enum SubjectRate
{
    /// <summary>
    /// GetSubjectRate returns 不及格 for any score below 60.
    /// </summary>
    不及格 = 0,
    及格 = 1,
    中 = 2,
    良 = 3,
    优 = 4
}
