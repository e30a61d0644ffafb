/// <summary>
/// Library book categories; each raises a different attribute when read.
/// </summary>
public enum BookType
{
    古籍经典,
    文学艺术,
    科普读物
}
