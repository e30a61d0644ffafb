/*
 * Bed panel buttons. Open hands off to InteractiveManager, Close only hides this object, and Sleep
 * closes the panel through InteractiveManager before ending the day.
 */
using UnityEngine;

/// <summary>
/// 床的面板：睡觉结束这一天
/// </summary>
public class MyBedPanel : MonoBehaviour
{
    //点击床：检查选课和未读消息后打开
    public void Open()
    {
        InteractiveManager.Instance.OpenMyBedPanel();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    //睡觉：关上面板，结束这一天
    public void Sleep()
    {
        InteractiveManager.Instance.CloseMyBedPanel();
        InteractiveManager.Instance.EndDay();
    }
}
