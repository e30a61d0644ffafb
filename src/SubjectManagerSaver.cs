/*
 * Serializable container for SubjectManager's lists, selected thesis and exam results; serializing
 * it carries each Subject along, and each Subject's load hook restores its daily rewards.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// SubjectManager 的存档
/// </summary>
[Serializable]
public class SubjectManagerSaver
{
    public List<Course> AllCourseList;
    public List<Subject> SubjectList;
    public List<Subject> FinishSubjectList;
    public List<Course> PassCourseList;
    public List<Subject> SemesterSubjectList;
    public List<Thesis> ThesisList;
    public List<Subject> SubjectThatNoPass;
    public List<Course> SelectCourseThisSemester;
    public SelectedThesis selectedThesis;
    public List<ExamResult> ExamResultList;
}
