/// <summary>
/// Subject kinds with default numbering: 必修 is 0 and 选修 is 1.
/// </summary>
public enum SubjectType
{
    必修,
    选修
}
