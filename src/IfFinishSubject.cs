/*
 * A congratulation popup, filled either with caller-supplied text through ShowMessage or for a
 * finished subject through DoShowFinishSubject. Both fill the texts, scale the popup in and wait
 * half a second. They then wait until a held mouse button or the Comfirm button sets ClickComfirm,
 * and scale the popup out. Callers can yield on them to block until the popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IfFinishSubject : MonoBehaviour
{
    private UIAnimation animator;

    [SerializeField]
    private Text Title, Discrip, MyWord, Reward;

    bool ReadyToClick, ClickComfirm;

    private void Awake()
    {
        animator = GetComponent<UIAnimation>();
    }

    private void Update()
    {
        if (ReadyToClick)
        {
            // GetMouseButton is true while the button is held, so a press still down when
            // ReadyToClick turns on closes the popup at once.
            if(Input.GetMouseButton(0))
            {
                ClickComfirm = true;
            }
        }
    }

    public void Comfirm()
    {
        ClickComfirm = true;
    }
    public IEnumerator ShowMessage(string Content1, string Content2,string reward)
    {
        SoundManager.Instance.PlayGameClickSound();
        ReadyToClick = false;
        ClickComfirm = false;
        Title.text = "太棒啦！";
        Discrip.text = Content1;
        MyWord.text = Content2;
        Reward.text = reward;
        yield return StartCoroutine(animator.ScaleIn(0.2f));

        // The half-second wait, with ReadyToClick still false, keeps a mouse click made during the
        // scale-in from closing the popup.
        yield return new WaitForSeconds(0.5f);
        ReadyToClick = true;
        while (!ClickComfirm)
        {
            yield return null;
        }
        yield return StartCoroutine(animator.ScaleOut(0.2f));
    }

    public IEnumerator DoShowFinishSubject(Subject subject)
    {
        SoundManager.Instance.PlayGameClickSound();
        ReadyToClick = false;
        ClickComfirm = false;
        Title.text = "太棒啦！";
        Discrip.text = "你的" + subject.GetSubjectName + "课程完全掌握啦！";
        MyWord.text = "这门课程学完，你融会贯通。从这门课程里获取的知识将会影响你一生。";
        Reward.text = GetSubjectRewardStr(subject.FinishPropertiseReward);

        yield return StartCoroutine(animator.ScaleIn(0.2f));

        yield return new WaitForSeconds(0.5f);

        ReadyToClick = true;

        while (!ClickComfirm)
        {
            yield return null;
        }

        yield return StartCoroutine(animator.ScaleOut(0.2f));

    }

    /// <summary>
    /// Joins each reward as name:value plus the per-day suffix, with two spaces between items and
    /// none after the last. Two rewards give 'A:1每天  B:2每天', and an empty list gives an empty
    /// string.
    /// </summary>
    private string GetSubjectRewardStr(List<PropertiseAndValue> FinishPropertiseReward)
    {
        int TempNum = 0;
        string reward = string.Empty;
        foreach (var element in FinishPropertiseReward)
        {
            TempNum++;
            if (TempNum == FinishPropertiseReward.Count)
            {
                reward += element.propertyName.ToString() + ":" + element.value.ToString() + "每天";
            }
            else
            {
                reward += element.propertyName.ToString() + ":" + element.value.ToString() + "每天" + "  ";
            }
        }
        return reward;
    }
}
