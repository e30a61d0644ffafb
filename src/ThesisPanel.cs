/*
 * Queues thesis work chosen by buttons and shows the queue as text. On confirm it charges 20
 * action points per queued item through Timer and hands the list to SubjectManager. Once a thesis
 * is selected, the queue is cleared after every confirm, whether or not the points were enough.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 论文面板：排好今天要做的论文工作，确认后一起做
/// </summary>
public class ThesisPanel : MonoBehaviour
{
    //每项论文工作消耗的行动力
    public const int ThesisActionPoint = 20;

    public Text ActionListText;

    private List<ThesisAction> ActionList = new List<ThesisAction>();

    //按钮传入 收集资料/整理分析/归纳总结
    public void AddThesisAction(string actionName)
    {
        // Enum.Parse throws if a button passes a name that is not a ThesisAction member.
        ActionList.Add((ThesisAction)Enum.Parse(typeof(ThesisAction), actionName));
        ActionListText.text = string.Join("、", ActionList);
    }

    public void ComfirmThesisAction()
    {
        if (SubjectManager.Instance.selectedThesis == null)
        {
            DialogueManager.Instance.SayMyWord("还没有选论文呢。");
            return;
        }
        //做不完也清空，好重新排今天的工作
        if (!Timer.Instance.IsActionPointEnough(ActionList.Count * ThesisActionPoint))
        {
            DialogueManager.Instance.SayMyWord("行动力不够做这么多事了……");
        }
        else
        {
            // Three queued items cost 3 × 20 = 60 points.
            Timer.Instance.ActionPointComsume(ActionList.Count * ThesisActionPoint);
            SubjectManager.Instance.DoThesisAction(ActionList);
            DialogueManager.Instance.SayMyWordAndShowGain("今天的论文工作做完了。");
            InteractiveManager.Instance.CloseThesisPanel();
        }
        ActionList.Clear();
        ActionListText.text = string.Empty;
    }
}
