/*
 * Reads every event from the EventSetting XML in Start. It rebuilds today's event list at that
 * point, after each day passes and at each school-year start, and each rebuild writes the joined
 * names onto the clock. GetCurrentActiveEventByPlaceName filters that cached list, so it reflects
 * the day of the last rebuild.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 管理各地点的事件，算出今天发生的事件
/// </summary>
public class EventManager : MonoBehaviour
{
    public static EventManager Instance;

    List<EventInfo> EventList = new List<EventInfo>();  //所有事件

    List<EventInfo> CurrentActiveEventList = new List<EventInfo>();  //今天发生的事件

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        // Uses other managers' Instance fields, which their Awake sets before any Start runs.
        LoadEvent();
        Timer.Instance.AfterDayPassEarlyEvent += CheckAllPlaceEvent;
        GameManager.Instance.SchoolYearBegginEvent += CheckAllPlaceEvent;
        // One check right away covers the current day before either event fires.
        CheckAllPlaceEvent();
    }

    //从xml读出事件
    private void LoadEvent()
    {
        XmlDocument doc = InteractiveManager.Instance.LoadXml("EventSetting");
        foreach (XmlNode node in doc.SelectNodes("//Event"))
        {
            EventInfo info = new EventInfo();
            info.EventName = ((XmlElement)node).GetAttribute("Name");
            info.PlaceName = ((XmlElement)node).GetAttribute("PlaceName");
            // Each Day child holds one day number, and an event may list several.
            foreach (XmlNode day in node.SelectNodes("./Day"))
            {
                info.Days.Add(int.Parse(day.InnerText));
            }
            EventList.Add(info);
        }
    }

    //算出今天发生的事件
    public void CheckAllPlaceEvent()
    {
        CurrentActiveEventList.Clear();
        foreach (EventInfo info in EventList)
        {
            if (info.Days.Contains(Timer.Instance.GetDay))
            {
                CurrentActiveEventList.Add(info);
            }
        }
        // Example: two events today give "A、B"; with none, the text is empty.
        Timer.Instance.clock.DayEvent.text = string.Join("、", CurrentActiveEventList.ConvertAll(info => info.EventName));
    }

    //某地点今天发生的事件
    public List<EventInfo> GetCurrentActiveEventByPlaceName(string placeName)
    {
        List<EventInfo> list = new List<EventInfo>();
        foreach (EventInfo info in CurrentActiveEventList)
        {
            if (info.PlaceName == placeName)
            {
                list.Add(info);
            }
        }
        return list;
    }
}
