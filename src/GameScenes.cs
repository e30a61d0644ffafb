/*
 * Defines a place in the game and decides which NPC labels it shows. SetAndShowThisPlace sets the
 * main camera's limits for the place and then calls SetPlaceLabel. SetPlaceLabel walks
 * LabelDisplayInfoList, hides every label of each entry, and turns them back on by that entry's
 * display type: always, a random roll kept in GlobalMemery, an active event at this place, or
 * whether a named character appears here today. The context-menu helpers keep LabelNum equal to a
 * 1-based position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One group of NPC label objects and the rule for showing them. Which fields matter depends on
/// labelDisplayType, and all objects in NpcLabel are shown or hidden together.
/// </summary>
[System.Serializable]
public class LabelDisplayInfo
{
    public int LabelNum;
    public LabelDisplayType labelDisplayType;
    public int RandomRate;
    public bool AbsentWhenEventHappen;
    public string AbsentEventName;
    public bool AppearWhenEventHappen;
    public string AppearEventName;
    public string CharacterName;
    public List<GameObject> NpcLabel = new List<GameObject>();
}

public class GameScenes : MonoBehaviour
{
    public string PlaceName;
    public PlaceOpenType placeOpenType;
    public int PlaceOpenTime;
    public int PlaceCloseTime;
    public bool IsCameraFix;
    public float CameraMaxX, CameraMinX;
    public bool IsDayNightChange;
    public List<LabelDisplayInfo> LabelDisplayInfoList = new List<LabelDisplayInfo>();

    #region LabelDisplayInfo编辑
    [ContextMenu("AddLabel")]
    private void AddLabel()
    {
        LabelDisplayInfo TempInfo = new LabelDisplayInfo();
        // Numbers run from 1 to Count, so a new entry takes the number after the last one.
        TempInfo.LabelNum = LabelDisplayInfoList.Count + 1;
        LabelDisplayInfoList.Add(TempInfo);
    }

    /// <summary>
    /// The LabelNum that the RemoveLabel context menu deletes.
    /// </summary>
    public int DeleteNum;

    [ContextMenu("RemoveLabel")]
    private void RemoveLabelByDeleteNum()
    {
        foreach (var element in LabelDisplayInfoList)
        {
            if(element.LabelNum == DeleteNum)
            {
                // Only the first entry with that number is removed. The break leaves the foreach
                // before it would go on over the changed list, which would throw.
                LabelDisplayInfoList.Remove(element);
                break;
            }
        }
        // Renumbering closes the gap: with entries 1, 2 and 3 and DeleteNum 2, the rest become 1
        // and 2. If no entry matches, only the renumbering runs.
        RearrangeInfoList();
    }

    private void RearrangeInfoList()
    {
        int TempInt = 1;
        foreach (var element in LabelDisplayInfoList)
        {
            element.LabelNum = TempInt;
            TempInt++;
        }
    }
    #endregion
    public void SetAndShowThisPlace()
    {
        
        Camera.main.GetComponent<CameraMove>().SetCameraByPlace(IsCameraFix, CameraMaxX, CameraMinX);
        
        SetPlaceLabel();

    }
    private void SetPlaceWhenTimeChange() 
    {
        SetPlaceLabel();
    }
    
    
    private void SetPlaceLabel()
    {
        foreach (var element in LabelDisplayInfoList)
        {
            // Every label starts hidden, so an entry whose rule fails, or whose type has no case,
            // stays hidden.
            foreach (var Label in element.NpcLabel)
            {
                Label.SetActive(false);
            }

            switch (element.labelDisplayType)
            {
                case LabelDisplayType.Always:

                    foreach (var Label in element.NpcLabel)
                    {
                        Label.SetActive(true);
                    }
                    break;
                case LabelDisplayType.Random:

                    //查询全局变量字典 有则归一
                    if (GlobalMemery.PlaceRandomValueList.ContainsKey(element.NpcLabel[0].name))
                    {
                        // The roll is stored under the name of the first NpcLabel object, so that
                        // list must not be empty. The same roll is reused on every visit until
                        // GlobalMemery clears it in DayGone or GameBeggin.
                        int Temp = GlobalMemery.PlaceRandomValueList[element.NpcLabel[0].name];
                        if (element.RandomRate < Temp)
                        {
                            foreach (var Label in element.NpcLabel)
                            {
                                Label.SetActive(true);
                            }
                        }
                    }
                    else 
                    {
                        // Random.Range with ints returns 0 to 9, and labels show when RandomRate
                        // is below the roll. RandomRate 6 shows on rolls 7, 8 and 9, three chances
                        // in ten; 9 or more never shows, and a negative rate always shows.
                        int TempRandom = Random.Range(0,10);
                        if (element.RandomRate < TempRandom)
                        {
                            foreach (var Label in element.NpcLabel)
                            {
                                Label.SetActive(true);
                            }
                        }
                        //不存在则添加 元素
                        GlobalMemery.PlaceRandomValueList.Add(element.NpcLabel[0].name, TempRandom);
                    }
                    //执行完毕 不再随机

                    break;
                case LabelDisplayType.Event:

                    // If both flags are set, only the absent rule is used; if neither is set, the
                    // labels stay hidden.
                    if (element.AbsentWhenEventHappen)
                    {
                       if(!CheckPlaceEvent(element.AbsentEventName))
                        {
                            foreach (var Label in element.NpcLabel)
                            {
                                Label.SetActive(true);
                            }
                        }

                    }
                    else if (element.AppearWhenEventHappen)
                    {
                        if (CheckPlaceEvent(element.AppearEventName))
                        {
                            foreach (var Label in element.NpcLabel)
                            {
                                Label.SetActive(true);
                            }
                        }
                    }
                    break;
                case LabelDisplayType.Character:

                    //如果任务角色今日出现
                    Character currentCharacter = CharacterManager.Instance.GetCharacter(element.CharacterName);
                    // Labels show only when the character appears today and its current place name
                    // equals this PlaceName; the other two branches hide them again.
                    if (currentCharacter.CharacterMainPlace.IsAppearToday)
                    {
                        //如果任务角色今日出现的地点和现在场景一致，显示NpcLabel
                        if (currentCharacter.CharacterMainPlace.CurrentAppearPlace.PlaceName == PlaceName)
                        {
                            foreach (var Label in element.NpcLabel)
                            {
                                Label.SetActive(true);
                            }
                        }
                        //否则不显示
                        else
                        {
                            foreach (var Label in element.NpcLabel)
                            {
                                Label.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        foreach (var Label in element.NpcLabel)
                        {
                            Label.SetActive(false);
                        }
                    }
                    break;

                default:
                    break;

            }
        }
    }
    
    //在对应地点查找是否出现本次event
    private bool CheckPlaceEvent(string EventStr)
    {
        // Names are separated by the full-width comma '，'. The method returns true as soon as any
        // listed name matches any event that EventManager reports as active at this place.
        string[] TempEventNamesArray = EventStr.Split('，');
        List<EventInfo> TempEventList = EventManager.Instance.GetCurrentActiveEventByPlaceName(PlaceName);
        for (int i = 0; i < TempEventNamesArray.Length; i++)
        {
            foreach (var element in TempEventList)
            {
                if(element.EventName.Equals(TempEventNamesArray[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }

    void Start()
    {

    }

    private void OnDisable()
    {
       
    }
}
