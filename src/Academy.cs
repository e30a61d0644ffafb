/*
 * Holds an academy's name and the list of lessons it offers.
 */
using System.Collections.Generic;

/// <summary>
/// 书院和它开的课
/// </summary>
public class Academy
{
    public string AcademyName;
    public List<Lessons> LessonsList = new List<Lessons>();
}
