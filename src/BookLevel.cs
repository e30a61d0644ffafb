/// <summary>
/// Book quality; ReadBook adds the value plus one, giving 1 to 3.
/// </summary>
public enum BookLevel
{
    一般,
    好,
    很好
}
