/*
 * Adds elective data to a Subject: a level, a passed flag, the names of prerequisite subjects and
 * a tree name. All of these are set in the constructor and read through getters; the tree name has
 * no getter here.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 选修课程：有等级、前置课程和所属的科目树
/// </summary>
[Serializable]
public class Course : Subject
{
    private int courseLevel;
    //通过这门课以后它就算作别的课的前置课程
    private bool isPass;
    private List<string> needSubjectName;
    private string subjectTree;

    public Course(string name, SubjectType type, int credit, int semester, int difficulty, List<PropertiseAndValue> reward, List<PropertiseAndValue> learnReturn, string finishWord, List<PropertiseAndValue> learnAdditionReturn, int level, bool isPass, List<string> needSubjectName, string subjectTree)
        : base(name, type, credit, semester, difficulty, reward, learnReturn, finishWord, learnAdditionReturn)
    {
        courseLevel = level;
        this.isPass = isPass;
        // Stores the caller's list itself, so later changes to that list show through here.
        this.needSubjectName = needSubjectName;
        this.subjectTree = subjectTree;
    }

    public int GetCourseLevel { get { return courseLevel; } }
    public bool GetIsPass { get { return isPass; } }
    public List<string> GetNeedSubjectName { get { return needSubjectName; } }
}
