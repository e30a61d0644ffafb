using UnityEngine;

/// <summary>
/// 书桌面板（电脑、书、论文、结束一天、广告）；排位赛也在这里打
/// </summary>
public class MyTablePanel : MonoBehaviour
{
    public const int RankActionPoint = 20;  //打一局排位消耗的行动力

    public const int RankWinPoint = 25;  //赢一局得到的胜点

    //读档后：游戏从书桌开始（InteractiveManager.IsMyTableOpen 初始为true），打开书桌面板
    public void SetMyTablePanel()
    {
        gameObject.SetActive(true);
    }

    //打一局排位
    public void 排位()
    {
        SoundManager.Instance.PlayGameClickSound();
        if (!Timer.Instance.IsActionPointEnough(RankActionPoint))
        {
            DialogueManager.Instance.SayMyWord("行动力不够了……");
            return;
        }
        Timer.Instance.ActionPointComsume(RankActionPoint);
        if (Random.Range(0, 100) < InteractiveManager.Instance.WinRate)
        {
            bool isPromoted = false;
            InteractiveManager.Instance.WinPiontGain(RankWinPoint, ref isPromoted);
            if (isPromoted)
            {
                DialogueManager.Instance.SayMyWordAndShowGain("赢了！升到" + InteractiveManager.Instance.lolRank.ToString() + "了！；段位效果：" + InteractiveManager.Instance.GetRankEffectStr());
            }
            else
            {
                DialogueManager.Instance.SayMyWordAndShowGain("赢了一局排位。");
            }
        }
        else
        {
            DialogueManager.Instance.SayMyWord("输了一局排位……");
        }
    }
}
