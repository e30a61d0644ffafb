/*
 * Keeps the current day and the player's action points, and writes both to the clock and the text
 * every frame. The maximum is 100 plus the player's willpower. It is recomputed and the points are
 * refilled when a new game starts, a day passes or a school year begins. DayPass raises
 * AfterDayPassEarlyEvent before AfterDayPassEvent, so early listeners run first. Long actions show
 * a cover for LongActionTime seconds, then run a callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 学年中的天数（1..10）和行动力
/// </summary>
public class Timer : MonoBehaviour
{
    /// <summary>
    /// Set by the first Timer to wake; later ones leave it unchanged.
    /// </summary>
    public static Timer Instance;

    //天数流逝时先触发（清邮箱、清今日聊天），再触发AfterDayPassEvent
    public event Action AfterDayPassEarlyEvent;
    public event Action AfterDayPassEvent;

    //显示学年和天数的时钟
    public Clock clock;
    //显示行动力的Text
    public Text ActionPointText;
    //长时间行动时的遮罩和上面的文字
    public GameObject LongActionCover;
    public Text LongActionText;
    //遮罩显示的时间
    public float LongActionTime = 1f;

    //基础最大行动力，意志力越高最大行动力越多
    public const int BaseMaxActionPoint = 100;

    private int day = 1;
    private int actionPoint = BaseMaxActionPoint;
    private int maxActionPoint = BaseMaxActionPoint;

    public int GetDay { get { return day; } }
    public int GetActionPoint { get { return actionPoint; } }
    //存档读取用
    public int SetDay { set { day = value; } }
    public int SetActionPoint { set { actionPoint = value; } }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Update()
    {
        clock.Year.text = GameManager.Instance.CurrentSchoolYear.ToString();
        clock.Day.text = "第" + day.ToString() + "天";
        ActionPointText.text = "行动力：" + actionPoint.ToString() + "/" + maxActionPoint.ToString();
    }

    public bool IsActionPointEnough(int value)
    {
        return actionPoint >= value;
    }

    public void ActionPointComsume(int value)
    {
        // Does no balance check, so callers test IsActionPointEnough first or the points go
        // negative.
        actionPoint -= value;
    }

    //看广告得到行动力，不超过最大值
    public void ActionPointGainAndNoDisplay(int value)
    {
        // With 90 of 110 points, gaining 30 gives 110, not 120.
        actionPoint = Mathf.Min(actionPoint + value, maxActionPoint);
    }

    public void ActionPointRecoverAll()
    {
        actionPoint = maxActionPoint;
    }

    public void DeterminMaxActionPoint()
    {
        // Willpower is read at call time, so a change to it counts only from the next call.
        maxActionPoint = BaseMaxActionPoint + Player.Instance.playerPropertise.GetWillPower;
    }

    //新游戏开始：value是开始的天数
    public void SetActionPointAtBegginning(int value)
    {
        day = value;
        DeterminMaxActionPoint();
        ActionPointRecoverAll();
    }

    public void DayPass()
    {
        day += 1;
        // Player properties advance before the maximum is recomputed, so the new day's willpower
        // sets the cap.
        Player.Instance.playerPropertise.DayPass();
        DeterminMaxActionPoint();
        ActionPointRecoverAll();
        if (AfterDayPassEarlyEvent != null)
        {
            AfterDayPassEarlyEvent();
        }
        if (AfterDayPassEvent != null)
        {
            AfterDayPassEvent();
        }
    }

    public void SchoolYearBeggin()
    {
        day = 1;
        DeterminMaxActionPoint();
        ActionPointRecoverAll();
    }

    //花一段时间做事：遮罩显示一会儿后执行afterAction
    public void ActionPointComsumeLong(Action afterAction, string showText)
    {
        StartCoroutine(DoActionPointComsumeLong(afterAction, showText));
    }

    public IEnumerator DoActionPointComsumeLong(Action afterAction, string showText)
    {
        LongActionText.text = showText;
        LongActionCover.SetActive(true);
        yield return new WaitForSeconds(LongActionTime);
        LongActionCover.SetActive(false);
        // A null callback just shows the cover for the set time.
        if (afterAction != null)
        {
            afterAction();
        }
    }
}
