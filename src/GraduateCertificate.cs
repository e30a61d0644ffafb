/*
 * Plays the graduation certificate as a sequence of rows. DoSentense adds each row with a tap
 * sound, a one-second fade-in and a pause of TextInterval. DoGraduateCertificate scores the
 * finished subjects and the thesis, stores the sum in GlobalMemery.GraduationPoint and updates the
 * saved high score when it is beaten. It then fades in the total, its confirm text, the seal and
 * the after-graduation button in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GraduateCertificate : MonoBehaviour
{
    public SingleGradeContent singleGradeContentPrefabs;

    public Transform Content;

    [Header("每个对话的间隔")]
    public float TextInterval;

    public TotalGrade totalGrade;

    public UIAnimation AfterGraduatButton;

    public IEnumerator DoGraduateCertificate()
    {
        //毕业证书里面首先是你的名字
        yield return DoSentense("姓名：皮皮 专业：土木工程", false, 0);
        yield return DoSentense("大学四年，岁月匆匆。在这四年间：", false, 0);

        int TotalCredit = 0;
        int 优Credit = 0;
        int point = 0;
        foreach (var subject in SubjectManager.Instance.FinishSubjectList)
        {
            TotalCredit += subject.GetDifficulty;
            if (subject.GetSubjectRate().Equals(SubjectRate.优))
            {
                优Credit += subject.GetDifficulty;
            }
            // Each subject adds its difficulty squared times its rate's enum value times 30;
            // difficulty 3 with a rate value of 2 adds 3*3*2*30 = 540. Credits count the
            // difficulty once.
            point += subject.GetDifficulty * subject.GetDifficulty * (int)(subject.GetSubjectRate()) * 30;
        }
        yield return DoSentense("你一共修了" + TotalCredit.ToString() + "的学分，其中" + 优Credit.ToString() + "获得了优秀。", true, point);

        //论文部分
        int ThesisDenfenseTime = GlobalMemery.ThesisDenfenseRightTimes;
        int ThesisPoint = 0;
        // Without a selected thesis the thesis score is 0. Otherwise each correct defense adds
        // 10%, so 100 thesis points and 3 correct defenses give (int)(100 * 1.3) = 130.
        if (SubjectManager.Instance.selectedThesis != null)
        {
            //论文答辩对论文分数有影响
            ThesisPoint = (int)(SubjectManager.Instance.selectedThesis.GetThesisPoint * (1f + ThesisDenfenseTime / 10f));
        }
        yield return DoSentense("你的论文答辩，取得了一个不错的成绩。", true, ThesisPoint);

        //最终部分
        GlobalMemery.GraduationPoint = point + ThesisPoint;
        // Only a strictly higher score counts as a new record and is saved to AchivementSystem.
        if (GlobalMemery.GraduationPoint > AchivementSystem.Instance.HightestScore)
        {
            totalGrade.SetTotalGrade(point + ThesisPoint, true);
            AchivementSystem.Instance.HightestScore = GlobalMemery.GraduationPoint;
        }
        else
        {
            totalGrade.SetTotalGrade(point + ThesisPoint, false);
        }

        yield return StartCoroutine(totalGrade.GetComponent<UIAnimation>().FadeIn(0.5f));

        yield return new WaitForSeconds(TextInterval);

        yield return StartCoroutine(totalGrade.ComfirmText.FadeIn(0.5f));

        yield return new WaitForSeconds(TextInterval);

        yield return StartCoroutine(totalGrade.Seal.FadeIn(0.5f));

        yield return new WaitForSeconds(TextInterval);

        yield return StartCoroutine(AfterGraduatButton.FadeIn(0.5f));

    }

    public IEnumerator DoSentense(string sentence,bool ShowGrade, int Grade)
    {
        
        SoundManager.Instance.PlayTapSound();

        SingleGradeContent gradeContent = Instantiate(singleGradeContentPrefabs, Content);
        gradeContent.SetSingleGradeContent(sentence, ShowGrade, Grade);
        yield return StartCoroutine(gradeContent.GetComponent<UIAnimation>().FadeIn(1f));

        yield return new WaitForSeconds(TextInterval);

        // The layout groups are told to recompute after the row is shown, so the new row sits in
        // place inside Content.
        gradeContent.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();

        Content.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
    }
}
