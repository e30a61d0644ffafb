using System;
using UnityEngine;

/// <summary>
/// 主角的属性，JsonUtility存档
/// </summary>
[Serializable]
public class PlayerPropertise
{
    public const int MaxHappiness = 100;
    public const int MaxHealth = 100;

    public int Charm = 10;
    public int WillPower = 10;
    public int Lucky = 10;
    public int Wisdom = 10;
    public int Imaginary = 10;
    public int Memery = 10;
    public int Happiness = 80;
    public int Health = 80;

    //每天自动增加的值
    public int HappinessGainEveryday;
    public int HealthGainEveryday;
    public int WisdomGainEveryday;

    public int GetCharm { get { return Charm; } }
    public int GetWillPower { get { return WillPower; } }
    public int GetLucky { get { return Lucky; } }
    public int GetWisdom { get { return Wisdom; } }

    public void GainCharm(int v)
    {
        Charm += v;
    }

    public void GainCharmAndTalk(int v)
    {
        GainCharm(v);
        MessageManager.Instance.PushMessageInStack("魅力+" + v.ToString());
    }

    public void GainWisdom(int v)
    {
        Wisdom += v;
    }

    public void GainWisdomAndTalk(int v)
    {
        GainWisdom(v);
        MessageManager.Instance.PushMessageInStack("智力+" + v.ToString());
    }

    public void GainImaginary(int v)
    {
        Imaginary += v;
    }

    public void GainImaginaryAndTalk(int v)
    {
        GainImaginary(v);
        MessageManager.Instance.PushMessageInStack("想象力+" + v.ToString());
    }

    public void GainMenmery(int v)
    {
        Memery += v;
    }

    public void GainMenmeryAndTalk(int v)
    {
        GainMenmery(v);
        MessageManager.Instance.PushMessageInStack("记忆力+" + v.ToString());
    }

    //心情恢复，最多到上限
    public void HappinessRecover(int v)
    {
        Happiness = Mathf.Min(Happiness + v, MaxHappiness);
        MessageManager.Instance.PushMessageInStack("心情+" + v.ToString());
    }

    public void HappinessLoseInfix(int v)
    {
        Happiness = Mathf.Max(Happiness - v, 0);
        MessageManager.Instance.PushMessageInStack("心情-" + v.ToString());
    }

    public void HealthLose(int v)
    {
        Health = Mathf.Max(Health - v, 0);
        MessageManager.Instance.PushMessageInStack("健康-" + v.ToString());
    }

    //按属性名加属性，并显示
    public void GainPropertise(角色属性名 name, int value)
    {
        switch (name)
        {
            case 角色属性名.智力: GainWisdomAndTalk(value); break;
            case 角色属性名.魅力: GainCharmAndTalk(value); break;
            case 角色属性名.意志力:
                WillPower += value;
                MessageManager.Instance.PushMessageInStack("意志力+" + value.ToString());
                break;
            case 角色属性名.幸运:
                Lucky += value;
                MessageManager.Instance.PushMessageInStack("幸运+" + value.ToString());
                break;
            case 角色属性名.想象力: GainImaginaryAndTalk(value); break;
            case 角色属性名.记忆力: GainMenmeryAndTalk(value); break;
            case 角色属性名.心情: HappinessRecover(value); break;
            case 角色属性名.健康:
                Health = Mathf.Min(Health + value, MaxHealth);
                MessageManager.Instance.PushMessageInStack("健康+" + value.ToString());
                break;
        }
    }

    //每天过去时加上每天的增长
    public void DayPass()
    {
        Happiness = Mathf.Min(Happiness + HappinessGainEveryday, MaxHappiness);
        Health = Mathf.Min(Health + HealthGainEveryday, MaxHealth);
        Wisdom += WisdomGainEveryday;
    }
}
