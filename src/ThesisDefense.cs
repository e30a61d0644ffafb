/*
 * Runs the thesis defense as a chain of coroutines. It resets the right-answer count, then, if a
 * thesis is selected, asks for its title, keywords and abstract, offering that field of every
 * thesis in SubjectManager's list as the buttons. After that it hides the defense area and waits
 * for the certificate coroutine to finish. With no thesis selected, the questions are skipped and
 * the count stays zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 论文答辩：老师问几个关于自己论文的问题，答对的次数会加论文分，答完发毕业证书
/// </summary>
public class ThesisDefense : MonoBehaviour
{
    public Text QuestionText;

    public Button[] AnswerButtons;

    //答辩的问题和按钮，答完就收起来
    public GameObject DefenseArea;

    public GraduateCertificate graduateCertificate;

    public void ThesisDenfenseBeggin()
    {
        StartCoroutine(DoThesisDenfense());
    }

    IEnumerator DoThesisDenfense()
    {
        GlobalMemery.ThesisDenfenseRightTimes = 0;
        if (SubjectManager.Instance.selectedThesis != null)
        {
            Thesis mine = SubjectManager.Instance.selectedThesis.GetThesis;
            List<Thesis> theses = SubjectManager.Instance.ThesisList;
            yield return StartCoroutine(Ask("老师：你的论文题目是什么？", theses.ConvertAll(t => t.ThesisTitle), mine.ThesisTitle));
            yield return StartCoroutine(Ask("老师：论文的关键词是哪些？", theses.ConvertAll(t => t.ThesisKeyWords), mine.ThesisKeyWords));
            yield return StartCoroutine(Ask("老师：简单讲讲你的论文摘要。", theses.ConvertAll(t => t.ThesisAbstract), mine.ThesisAbstract));
        }
        DefenseArea.SetActive(false);
        graduateCertificate.gameObject.SetActive(true);
        yield return StartCoroutine(graduateCertificate.DoGraduateCertificate());
    }

    //问一个问题，等按下一个答案
    IEnumerator Ask(string question, List<string> answers, string rightAnswer)
    {
        QuestionText.text = question;
        string chosen = null;
        for (int i = 0; i < AnswerButtons.Length; i++)
        {
            // If there are more answers than buttons, the extra answers are never shown.
            AnswerButtons[i].gameObject.SetActive(i < answers.Count);
            if (i < answers.Count)
            {
                // Copied into a local so each listener captures its own answer, not the shared
                // loop index.
                string answer = answers[i];
                AnswerButtons[i].GetComponentInChildren<Text>().text = answer;
                // Without this, listeners from earlier questions would pile up on the same button.
                AnswerButtons[i].onClick.RemoveAllListeners();
                AnswerButtons[i].onClick.AddListener(() => chosen = answer);
            }
        }
        while (chosen == null)
        {
            yield return null;
        }
        // Compared by text, so if two theses share a keyword string, either button counts as
        // right.
        if (chosen == rightAnswer)
        {
            GlobalMemery.ThesisDenfenseRightTimes++;
            QuestionText.text = "老师：嗯，回答得不错。";
        }
        else
        {
            QuestionText.text = "老师：这……是你自己写的论文吗？";
        }
        yield return new WaitForSeconds(1f);
    }
}
