/// <summary>
/// Three skill kinds with default numbering, from 0 to 2.
/// </summary>
public enum SkillType
{
    编程,
    写作,
    演讲
}
