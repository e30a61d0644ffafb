/*
 * Rebuilds one button for each required subject and each selected course every time the panel is
 * enabled. A click spends 20 action points, raises mastery through Subject.Learn, applies the
 * per-study rewards and refreshes the label. Reaching full mastery also records the subject as
 * finished, gives the extra rewards and starts the finish display.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 书本面板：列出本学年的科目和选的课，点一门学一次
/// </summary>
public class MyBookPanel : MonoBehaviour
{
    //学一次消耗的行动力
    public const int LearnActionPoint = 20;

    public GameObject BookButtonPrefab;

    public Transform Content;

    public IfFinishSubject ifFinishSubject;

    private void OnEnable()
    {
        // Walks the children from the end while destroying them, so the indexes still left to
        // visit stay valid.
        for (int i = Content.childCount - 1; i >= 0; i--)
        {
            Destroy(Content.GetChild(i).gameObject);
        }
        foreach (Subject subject in SubjectManager.Instance.SemesterSubjectList)
        {
            AddBook(subject);
        }
        foreach (Course course in SubjectManager.Instance.SelectCourseThisSemester)
        {
            AddBook(course);
        }
    }

    private void AddBook(Subject subject)
    {
        GameObject go = Instantiate(BookButtonPrefab, Content);
        go.name = subject.GetSubjectName;
        Text label = go.GetComponentInChildren<Text>();
        label.text = subject.GetSubjectName + " 掌握度" + subject.GetMasteryLevel.ToString();
        // The lambda captures this subject and label, so each button acts on its own subject.
        go.GetComponent<Button>().onClick.AddListener(() => Learn(subject, label));
    }

    private void Learn(Subject subject, Text label)
    {
        // Exactly 100 counts as mastered, and this check runs before any cost is taken.
        if (subject.GetMasteryLevel == 100)
        {
            DialogueManager.Instance.SayMyWord("这门课已经完全掌握了。");
            return;
        }
        if (!Timer.Instance.IsActionPointEnough(LearnActionPoint))
        {
            DialogueManager.Instance.SayMyWord("行动力不够了，学不动了……");
            return;
        }
        Timer.Instance.ActionPointComsume(LearnActionPoint);
        subject.Learn();
        SubjectManager.Instance.TheFirstTeachingBuilding.LearnLesson();
        foreach (var reward in subject.GetLearnReturnPropertise)
        {
            Player.Instance.playerPropertise.GainPropertise(reward.propertyName, reward.value);
        }
        label.text = subject.GetSubjectName + " 掌握度" + subject.GetMasteryLevel.ToString();
        // Checked after learning, so only the study that reaches 100 triggers the finish rewards;
        // later clicks stop at the first check.
        if (subject.GetMasteryLevel == 100)
        {
            //完全掌握：额外奖励一次，以后每天都有它的奖励
            SubjectManager.Instance.FinishSubjectList.Add(subject);
            foreach (var reward in subject.GetLearnAdditionReturnPropertise)
            {
                Player.Instance.playerPropertise.GainPropertise(reward.propertyName, reward.value);
            }
            DialogueManager.Instance.SayMyWordAndShowGain(subject.GetFinishWord);
            StartCoroutine(ifFinishSubject.DoShowFinishSubject(subject));
        }
        else
        {
            DialogueManager.Instance.SayMyWordAndShowGain("学了一会儿" + subject.GetSubjectName + "。");
        }
    }
}
