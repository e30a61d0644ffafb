/*
 * Enabling the panel runs the exam, pays any scholarship and shows the results with this
 * semester's failed count. Continue then either ends the game, or closes the panel and moves on to
 * the next school year.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 考试日的面板：考试、排名和奖学金、假期，然后进入新学年（挂科太多就输了）
/// </summary>
public class ExamPanel : MonoBehaviour
{
    public Text ResultText;

    private void OnEnable()
    {
        SubjectManager.Instance.ExamBeggin();
        ExamResult result = SubjectManager.Instance.LastExamResult;
        //奖学金发到手里
        if (result.IsGetSholarsip)
        {
            // The Scholarship enum value is the amount paid.
            Player.Instance.GainMoney((int)result.scholarship);
        }
        ResultText.text = SubjectManager.Instance.GetExamResultText() + '\n' + "这学期没通过的课：" + SubjectManager.Instance.GetCurrentNotPassSubject().ToString() + "门";
    }

    public void ShowVocation()
    {
        ResultText.text = SubjectManager.Instance.GetVocationResultText();
    }

    public void Continue()
    {
        if (SubjectManager.Instance.CheckGameIsOver())
        {
            GameManager.Instance.GameLose();
        }
        else
        {
            InteractiveManager.Instance.CloseExamPanel();
            GameManager.Instance.NextSchoolYear();
        }
    }
}
