/// <summary>
/// Six dialogue categories; 学期开始 is the default value 0.
/// </summary>
public enum DialogueType
{
    学期开始,
    临近考试,
    日常,
    最后一年,
    恋人,
    特殊
}
