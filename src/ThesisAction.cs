/// <summary>
/// The three kinds of thesis work ThesisPanel parses from button names.
/// </summary>
public enum ThesisAction
{
    收集资料,
    整理分析,
    归纳总结
}
