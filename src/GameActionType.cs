/// <summary>
/// Three action kinds; 学习 is the default value 0.
/// </summary>
public enum GameActionType
{
    学习,
    娱乐,
    休息
}
