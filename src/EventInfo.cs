/*
 * Data for one place event: its name, place name and listed days.
 */
using System.Collections.Generic;

/// <summary>
/// 地点事件：事件名、发生地点、发生的日子
/// </summary>
[System.Serializable]
public class EventInfo
{
    public string EventName;
    public string PlaceName;
    public List<int> Days = new List<int>();
}
