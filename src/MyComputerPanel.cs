/*
 * Runs the course-selection screen and sets a static flag while it is open. ShowList waits a frame
 * and clears the list. In the fourth year it then lists thesis buttons; otherwise it lists the
 * year's required subjects plus the electives whose prerequisites are all passed. Clicking a
 * course toggles it in SubjectManager's selection, and a thesis needs two clicks to show its
 * details and reveal the choose button. Both finish paths close through
 * SubjectManager.CloseSelectCourseSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电脑上的选课系统：每学年开始时打开，选好课才关；第四学年在这里选论文
/// </summary>
public class MyComputerPanel : MonoBehaviour
{
    //选课系统开着的时候很多事都不能做
    public static bool IsSelectCourSystemActive;

    public GameObject CourseButtonPrefab;

    public ThesisButton ThesisButtonPrefab;

    public Transform Content;

    public Text InfoText;

    public GameObject FinishButton;

    public GameObject ChooseThesisButton;

    //第一次点中的论文，再点一次就打开它
    private Thesis pressedThesis;

    public void SelectCourseSystemSetActive()
    {
        IsSelectCourSystemActive = true;
        gameObject.SetActive(true);
        // The object is activated first because a coroutine cannot start on an inactive object.
        StartCoroutine(ShowList());
    }

    public void SelectCourseSystemSetFalse()
    {
        IsSelectCourSystemActive = false;
        gameObject.SetActive(false);
    }

    IEnumerator ShowList()
    {
        //新学年时这一帧里 SubjectManager 才换好本学年的科目，等一帧再列
        yield return null;
        for (int i = Content.childCount - 1; i >= 0; i--)
        {
            Destroy(Content.GetChild(i).gameObject);
        }
        // Clears the pending thesis, so the first click after reopening never opens details.
        pressedThesis = null;
        ChooseThesisButton.SetActive(false);
        bool isThesisYear = GameManager.Instance.CurrentSchoolYear == SchoolYear.第四学年;
        // In the thesis year only ChooseThesis can close the panel, because the finish button is
        // hidden.
        FinishButton.SetActive(!isThesisYear);
        if (isThesisYear)
        {
            InfoText.text = "选一篇毕业论文的题目：";
            foreach (Thesis thesis in SubjectManager.Instance.ThesisList)
            {
                ThesisButton tb = Instantiate(ThesisButtonPrefab, Content);
                tb.name = thesis.ThesisTitle;
                tb.SetThesisButton(thesis, () => PressThesis(thesis));
            }
        }
        else
        {
            InfoText.text = "本学年的必修课，和可以选的课程：";
            foreach (Subject subject in SubjectManager.Instance.SemesterSubjectList)
            {
                // Required subjects are listed but not clickable.
                NewButton(subject.GetSubjectName).interactable = false;
            }
            //前置课程都通过了、自己还没通过的课程
            List<Course> canSelect = new List<Course>();
            foreach (Course course in SubjectManager.Instance.AllCourseList)
            {
                // A course with no prerequisites qualifies, since TrueForAll is true on an empty
                // list.
                if (!SubjectManager.Instance.IsContainsPassCourse(course.GetSubjectName) && course.GetNeedSubjectName.TrueForAll(SubjectManager.Instance.IsContainsPassCourse))
                {
                    canSelect.Add(course);
                }
            }
            foreach (Course course in SubjectManager.Instance.SortingCourseByLevel(canSelect))
            {
                Button button = NewButton(course.GetSubjectName);
                // Each iteration captures its own course and button, so every click toggles the
                // right one.
                button.onClick.AddListener(() => ChooseCourse(course, button));
            }
        }
    }

    private Button NewButton(string label)
    {
        GameObject go = Instantiate(CourseButtonPrefab, Content);
        go.name = label;
        go.GetComponentInChildren<Text>().text = label;
        return go.GetComponent<Button>();
    }

    //点一下选上，再点一下退选
    private void ChooseCourse(Course course, Button button)
    {
        // Remove returns true only when the course was already selected, which gives the toggle.
        if (SubjectManager.Instance.SelectCourseThisSemester.Remove(course))
        {
            button.GetComponentInChildren<Text>().text = course.GetSubjectName;
        }
        else
        {
            SubjectManager.Instance.SelectCourseThisSemester.Add(course);
            button.GetComponentInChildren<Text>().text = course.GetSubjectName + "（已选）";
        }
    }

    public void FinishSelectCourse()
    {
        SubjectManager.Instance.CloseSelectCourseSystem();
    }

    private void PressThesis(Thesis thesis)
    {
        // Reference comparison: the same thesis clicked twice in a row opens it, while clicking a
        // different one starts over.
        if (pressedThesis == thesis)
        {
            InfoText.text = thesis.ThesisTitle + '\n' + "摘要：" + thesis.ThesisAbstract + '\n' + "关键词：" + thesis.ThesisKeyWords;
            ChooseThesisButton.SetActive(true);
        }
        else
        {
            pressedThesis = thesis;
            InfoText.text = "《" + thesis.ThesisTitle + "》，再点一次打开看看。";
            ChooseThesisButton.SetActive(false);
        }
    }

    public void ChooseThesis()
    {
        // pressedThesis is set by now, since the choose button only shows after a second click on
        // the same thesis.
        SubjectManager.Instance.DetermineThesis(pressedThesis);
        SubjectManager.Instance.CloseSelectCourseSystem();
    }
}
