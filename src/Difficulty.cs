//难度，XML里写的是数字
public enum Difficulty
{
    /// <summary>
    /// Numbering starts at 1, so a zero value names no member.
    /// </summary>
    简单 = 1,
    一般 = 2,
    困难 = 3,
    很难 = 4,
    地狱 = 5
}
