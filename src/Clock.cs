/*
 * Holds the UI references for a sprite-digit clock and calendar texts; it has no behaviour of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 时钟和日历的类
/// </summary>
public class Clock : MonoBehaviour
{
    //显示时钟的图片
    public Image HourShiwei;
    public Image HourGewei;
    public Image MinuteShiwei;
    public Image MinuteGewei;

    //显示日历的Text
    public Text Year;
    public Text Day;
    public Text DayEvent;

    //显示时钟的图片序列
    public List<Sprite> ClockNumList = new List<Sprite>();
}
