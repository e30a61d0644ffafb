/// <summary>
/// Two email kinds, DeleteByDay and Keep; DeleteByDay is the default.
/// </summary>
public enum EmailType
{
    DeleteByDay,
    Keep
}
