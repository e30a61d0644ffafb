using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主角：金钱、属性和走路
/// </summary>
public class Player : MonoBehaviour
{
    public static Player Instance;

    //新游戏开始时的金钱
    public const int StartMoney = 500;

    public PlayerPropertise playerPropertise = new PlayerPropertise();

    //打工收益加成（%）
    public int PartTimeJobEffecien;

    //显示金钱的Text
    public Text MoneyText;

    //每帧走的距离
    public float WalkSpeed = 10f;

    private int money;
    private float targetX;
    private bool isWalking;

    public int GetMoney { get { return money; } }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Update()
    {
        if (isWalking)
        {
            Vector3 pos = transform.position;
            transform.position = Vector3.MoveTowards(pos, new Vector3(targetX, pos.y, pos.z), WalkSpeed);
            if (transform.position.x == targetX)
            {
                isWalking = false;
            }
        }
        MoneyText.text = "金钱：" + money.ToString();
    }

    public void WalkTo(float x)
    {
        targetX = x;
        isWalking = true;
    }

    public void Stop()
    {
        isWalking = false;
    }

    //钱不够时不花钱，返回false
    public bool TrySpendMoney(int value)
    {
        if (money < value)
        {
            return false;
        }
        money -= value;
        return true;
    }

    public void GainMoney(int value)
    {
        money += value;
        MessageManager.Instance.PushMessageInStack("金钱+" + value.ToString());
    }

    public void 初始化()
    {
        money = StartMoney;
        playerPropertise = new PlayerPropertise();
        PartTimeJobEffecien = 0;
        //图书馆借阅记录从零开始
        InteractiveManager.Instance.SetAllLibraryData(0, new BorrowHistory());
    }

    public void SaveDate()
    {
        PlayerSaver saver = new PlayerSaver();
        saver.Money = money;
        saver.playerPropertise = playerPropertise;
        saver.PartTimeJobEffecien = PartTimeJobEffecien;
        saver.FindGoodBookRate = InteractiveManager.Instance.FindGoodBookRate;
        saver.borrowHistory = InteractiveManager.Instance.borrowHistory;
        File.WriteAllText(Application.persistentDataPath + "/player.save", JsonUtility.ToJson(saver));
    }

    public void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/player.save"))
        {
            PlayerSaver saver = JsonUtility.FromJson<PlayerSaver>(File.ReadAllText(Application.persistentDataPath + "/player.save"));
            money = saver.Money;
            playerPropertise = saver.playerPropertise;
            PartTimeJobEffecien = saver.PartTimeJobEffecien;
            InteractiveManager.Instance.SetAllLibraryData(saver.FindGoodBookRate, saver.borrowHistory);
        }
    }

    //存档内容
    [Serializable]
    public class PlayerSaver
    {
        public int Money;
        public PlayerPropertise playerPropertise;
        public int PartTimeJobEffecien;
        public int FindGoodBookRate;
        public BorrowHistory borrowHistory;
    }
}
