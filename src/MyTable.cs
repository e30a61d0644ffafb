using UnityEngine;

/// <summary>
/// 寝室里的书桌，点击打开书桌面板
/// </summary>
public class MyTable : InterableObject
{
    public void OpenMyTable()
    {
        InteractiveManager.Instance.OpenMyTablePanel();
    }
}
