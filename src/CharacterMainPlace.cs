/*
 * Says where and on which days a character appears. IsAppearToday checks the day list against
 * Timer's current day. CurrentAppearPlace finds the place in PlaceManager's list whose name
 * matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人物出现的地点和日子
/// </summary>
[Serializable]
public class CharacterMainPlace
{
    //出现的地点名（GameScenes.PlaceName）
    public string PlaceName;
    //出现的日子（学年中的第几天）
    public List<int> AppearDays = new List<int>();

    public bool IsAppearToday { get { return AppearDays.Contains(Timer.Instance.GetDay); } }

    public GameScenes CurrentAppearPlace
    {
        get
        {
            foreach (GameScenes place in PlaceManager.Instance.PlaceList)
            {
                if (place.PlaceName == PlaceName)
                {
                    return place;
                }
            }
            // Null when no listed place has this name.
            return null;
        }
    }
}
