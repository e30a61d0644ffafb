using System;
using UnityEngine;

/// <summary>
/// 一个选项的数据，场景里的标签上填好
/// </summary>
[Serializable]
public class OptionInfo
{
    public string OptionName;
    //从1开始的顺序
    public int OptionOrder;
    public NpcLabelType InfoType;
    //人物名或物品名
    public string CharacterOrItemName;
    //交给CharacterManager.DoActivity/DoItemActivity的活动名
    public string ActivityName;
    public int ActionPointComsume;
    public int MoneySpend;
    public OptionConditionType optionConditionType;
    public PlayerPropertiseName PropertiseOne;
    public int propertiseOneMinValue;
    public PlayerPropertiseName PropertiseTwo;
    public int propertiseTwoMinValue;
    public string SkillOneName;
}
