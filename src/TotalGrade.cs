/*
 * Writes the graduation total and, on a second line, either a new-record note or
 * AchivementSystem's highest score.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 毕业证书上的总分、确认文字和公章
/// </summary>
public class TotalGrade : MonoBehaviour
{
    public Text GradeText;

    public UIAnimation ComfirmText;

    public UIAnimation Seal;

    public void SetTotalGrade(int grade, bool isNewRecord)
    {
        GradeText.text = "毕业总分：" + grade.ToString() + '\n' + (isNewRecord ? "新纪录！" : "最高分：" + AchivementSystem.Instance.HightestScore.ToString());
    }
}
