/// <summary>
/// Classroom states; 空闲 is the default value 0.
/// </summary>
public enum ClassRoomStat
{
    空闲,
    上课
}
