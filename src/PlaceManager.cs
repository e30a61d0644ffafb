using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理地图上的地点：切换场景、回到寝室
/// </summary>
public class PlaceManager : MonoBehaviour
{
    public static PlaceManager Instance;

    public List<GameScenes> PlaceList = new List<GameScenes>();  //场景中所有地点，只有当前地点激活

    public GameScenes CurrentPlace;

    public const int ChangePlaceActionPoint = 10;  //切换场景消耗的行动力

    public const string DormitoryName = "寝室";

    public float PlayerStartX;  //进入地点时主角的位置

    [HideInInspector]
    public float 行动力减少系数;  //电动车的效果，0.5即消耗减半

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        //天数变化时刷新当前地点的标签
        Timer.Instance.AfterDayPassEvent += () => CurrentPlace.gameObject.SendMessage("SetPlaceWhenTimeChange");
    }

    public void Set行动力减少系数(float value)
    {
        行动力减少系数 = value;
    }

    public void GoToPlace(string placeName)
    {
        int cost = (int)(ChangePlaceActionPoint * (1 - 行动力减少系数));
        if (!Timer.Instance.IsActionPointEnough(cost))
        {
            DialogueManager.Instance.SayMyWord("行动力不够了……");
            return;
        }
        Timer.Instance.ActionPointComsume(cost);
        ShowPlace(placeName);
    }

    //离开书桌回到寝室，不消耗行动力
    public void LeaveTableBackToDormitory()
    {
        ShowPlace(DormitoryName);
    }

    private void ShowPlace(string placeName)
    {
        foreach (GameScenes place in PlaceList)
        {
            if (place.PlaceName == placeName)
            {
                CurrentPlace.gameObject.SetActive(false);
                CurrentPlace = place;
                place.gameObject.SetActive(true);
                place.SetAndShowThisPlace();
                Vector3 pos = Player.Instance.transform.position;
                Player.Instance.transform.position = new Vector3(PlayerStartX, pos.y, pos.z);
            }
        }
    }
}
