/// <summary>
/// Colours for popup messages; White is the default value.
/// </summary>
public enum MessageColor
{
    White,
    Red,
    Green
}
