/*
 * A NpcLabel whose IsClick does nothing; it only adds a ClassRoomStat and a lesson name.
 */
using UnityEngine;
public class ClassRoomLabel : NpcLabel
{
    //教室状态
    public ClassRoomStat Stat;
    public string LessonName;

    public override void IsClick()
    {
    }
}
