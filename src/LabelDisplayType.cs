/// <summary>
/// Four label display modes; Always is the default value.
/// </summary>
public enum LabelDisplayType
{
    Always,
    Random,
    Event,
    Character
}
