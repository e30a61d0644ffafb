/*
 * Fills one certificate line: the sentence always, and a grade shown as +N only when showGrade is
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 毕业证书上的一行：一句话，可能带一个分数
/// </summary>
public class SingleGradeContent : MonoBehaviour
{
    public Text SentenceText;

    public Text GradeText;

    public void SetSingleGradeContent(string sentence, bool showGrade, int grade)
    {
        SentenceText.text = sentence;
        GradeText.gameObject.SetActive(showGrade);
        // The text is set even when the grade object is hidden.
        GradeText.text = "+" + grade.ToString();
    }
}
