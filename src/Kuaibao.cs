/*
 * Handles button actions: one shows a random story line, and three game activities each charge 20
 * action points up front and then grant stats through a timed callback. Each activity checks
 * IsActionPointEnough(20), spends 20 with ActionPointComsume, and picks an outcome key and a
 * flavour line at random. It then hands the stat changes to Timer.ActionPointComsumeLong under the
 * label "游戏中". Stats live on Player.Instance.playerPropertise, and all text goes through
 * DialogueManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kuaibao : MonoBehaviour
{
    //通用事件
    static System.Action commonEvent1;
    static System.Action commonEvent2;
    static System.Action commonEvent3;

    public void ClickMyUniversity()
    {
        SoundManager.Instance.PlayGameClickSound();
        //随机播放一段游戏背景故事
        string[] storyWords = new string[] { "这个游戏真好玩，应该每天都推荐它才对。", "经常做着同一个梦，梦到自己做了个游戏，然后被首页推荐了。。。；嗯。。。只是个梦罢了。",
        "听说这个游戏的作者曾经很帅。；额，做游戏那么累，估计现在不剩多少头发了吧。", "听说好游快爆APP里可以获取兑换码兑换游戏里的爱尼玛电动车。；有了电动车后，出门就不耗体力了。；简直是超良心啊，赶紧去游戏的详情页看看！" };
        // Random.Range with int arguments excludes the upper bound, so the index runs 0 to 3 and
        // each of the four stories has equal odds.
        string storyWord = storyWords[Random.Range(0, storyWords.Length)];
        DialogueManager.Instance.SayMyWord(storyWord);
    }

    public void 玩moba()
    {
        // Here the click sound plays before the action-point check, so it sounds even when the
        // player cannot afford the activity; the other two activities play it only after the check
        // passes.
        SoundManager.Instance.PlayGameClickSound();
        //消耗行动点
        if (Timer.Instance.IsActionPointEnough(20))
        {
            // Twenty points are deducted at once, before the outcome is rolled, so both branches
            // below cost the same.
            Timer.Instance.ActionPointComsume(20);
            // Four of the five entries are NoEvent, so a uniform pick gives the plain outcome 80%
            // of the time and the special event 20%.
            string[] eventKey = new string[] { "NoEvent", "NoEvent", "NoEvent", "NoEvent", "Event" };
            string[] playEvent = new string[] { "手机上的moba游戏还是比较简单啊，轻轻松松就五杀了。",
            "这个最新出的英雄玩起来好上瘾，无心学习了都。","听说学校里好多小姐姐也喜欢玩游戏，想认识几个呢。"};
            string theEvent = eventKey[Random.Range(0, eventKey.Length)];
            // The flavour line is rolled separately from the outcome; only the NoEvent branch
            // shows it, while the Event branch speaks fixed text.
            string WordStr = playEvent[Random.Range(0, playEvent.Length)];
            switch (theEvent)
            {
                case "NoEvent":
                    // Stat changes are applied inside the callback, so they take effect when
                    // ActionPointComsumeLong invokes it, not at this call.
                    Timer.Instance.ActionPointComsumeLong(() =>
                    {//消耗行动点
                        Player.Instance.playerPropertise.GainWisdomAndTalk(15);
                        Player.Instance.playerPropertise.HappinessRecover(3);
                        Player.Instance.playerPropertise.HealthLose(1);
                        DialogueManager.Instance.SayMyWordAndShowGain(WordStr);
                    }, "游戏中");
                    break;
                case "Event":
                    //消耗行动点
                    Timer.Instance.ActionPointComsumeLong(() =>
                    {
                        Player.Instance.playerPropertise.HappinessRecover(3);
                        Player.Instance.playerPropertise.HealthLose(1);
                        Player.Instance.playerPropertise.GainWisdomAndTalk(15);
                        // Only the special MOBA outcome raises the win rate, by 5, on top of the
                        // same stat changes as the plain outcome.
                        InteractiveManager.Instance.WinRateIncrease(5);
                        DialogueManager.Instance.SayWordAndEventOccur("哇，超神了！感觉我的游戏理解提高了呢。",
                            "你通过玩手机MOBA类游戏，提升了自己的游戏理解。");
                    }, "游戏中");
                    break;
                default:
                    break;
            }
        }

    }
    public void 玩沙盒()
    {
        //消耗行动点
        if (Timer.Instance.IsActionPointEnough(20))
        {
            SoundManager.Instance.PlayGameClickSound();
            Timer.Instance.ActionPointComsume(20);
            // Same 4-to-1 odds as the MOBA activity; here the 15-point gain goes to imagination
            // instead of wisdom.
            string[] eventKey = new string[] { "NoEvent", "NoEvent", "NoEvent", "NoEvent", "Event" };
            string[] playEvent = new string[] { "最喜欢这种沙盒类游戏了，自由创造的感觉很棒。",
            "呼，好不容易用方块搭了做城堡。看起来还有模有样的嘛。","我也好想做大工程，但是可惜没时间啊。"};
            string theEvent = eventKey[Random.Range(0, eventKey.Length)];
            string WordStr = playEvent[Random.Range(0, playEvent.Length)];
            switch (theEvent)
            {
                case "NoEvent":
                    Timer.Instance.ActionPointComsumeLong(() =>
                    {//消耗行动点
                        Player.Instance.playerPropertise.GainImaginaryAndTalk(15);
                        Player.Instance.playerPropertise.HappinessRecover(3);
                        Player.Instance.playerPropertise.HealthLose(1);
                        DialogueManager.Instance.SayMyWordAndShowGain(WordStr);
                    }, "游戏中");
                    break;
                case "Event":
                    //消耗行动点
                    Timer.Instance.ActionPointComsumeLong(() =>
                    {
                        Player.Instance.playerPropertise.GainImaginaryAndTalk(15);
                        // The special sandbox outcome differs from the plain one only in
                        // happiness, 6 instead of 3.
                        Player.Instance.playerPropertise.HappinessRecover(6);
                        Player.Instance.playerPropertise.HealthLose(1);
                        DialogueManager.Instance.SayWordAndEventOccur("这次遇到了一个很可爱的玩家，我们一起搭了一座宫殿，好开心。",
                           "你完成了一项大工程，你感觉到自己沉浸在创造的喜悦中。");
                    }, "游戏中");
                    break;
                default:
                    break;
            }
        }
    }
    public void 玩解密()
    {
        //消耗行动点
        if (Timer.Instance.IsActionPointEnough(20))
        {
            SoundManager.Instance.PlayGameClickSound();
            Timer.Instance.ActionPointComsume(20);
            string[] eventKey = new string[] { "NoEvent", "NoEvent", "NoEvent", "NoEvent", "Event" };
            string[] playEvent = new string[] { "嗯。。。我感觉发现了盲点，这关应该可以通了。",
            "靠，这个道具居然藏在这里，也太坑爹了吧。","额。。。好难啊，脑子不够用了，还是请阿宅来解解看吧。"};
            string theEvent = eventKey[Random.Range(0, eventKey.Length)];
            string WordStr = playEvent[Random.Range(0, playEvent.Length)];
            switch (theEvent)
            {
                case "NoEvent":
                    Timer.Instance.ActionPointComsumeLong(() =>
                    {//消耗行动点
                        // The plain puzzle outcome follows the same 15 stat, 3 happiness, minus 1
                        // health pattern as the other activities, applied to memory.
                        Player.Instance.playerPropertise.GainMenmeryAndTalk(15);
                        Player.Instance.playerPropertise.HappinessRecover(3);
                        Player.Instance.playerPropertise.HealthLose(1);
                        DialogueManager.Instance.SayMyWordAndShowGain(WordStr);
                    }, "游戏中");
                    break;
                case "Event":
                    //消耗行动点
                    Timer.Instance.ActionPointComsumeLong(() =>
                    {
                        Player.Instance.playerPropertise.GainMenmeryAndTalk(15);
                        Player.Instance.playerPropertise.HappinessRecover(3);
                        // Clearing a puzzle adds 4 charm, the extra reward of this special
                        // outcome.
                        Player.Instance.playerPropertise.GainCharmAndTalk(4);
                        Player.Instance.playerPropertise.HealthLose(1);
                        DialogueManager.Instance.SayWordAndEventOccur("哈哈哈，终于通关了，这点难题还是难不倒天才的我啊。",
                            "你完全通关了一款解密游戏，你现在自信心爆棚。");
                    }, "游戏中");
                    break;
                default:
                    break;
            }
        }
    }

}
