using System;

/// <summary>
/// 一个属性和它的数值
/// </summary>
[Serializable]
public class PropertiseAndValue
{
    public 角色属性名 propertyName;
    public RewardType rewardType;
    public int value;
}
