using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景中人物或物品的标签，点击后弹出选项框
/// </summary>
public class NpcLabel : InterableObject
{
    public List<OptionInfo> OptionInfoList = new List<OptionInfo>();

    public virtual void IsClick()
    {
        OptionBox optionBox = FindObjectOfType<OptionBox>();
        optionBox.InitialOption(OptionInfoList);
        optionBox.Show();
    }
}
