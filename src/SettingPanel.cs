/*
 * Fills the settings panel's date line and handles saving and returning to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置面板：显示当前学年和天数，保存并返回主菜单
/// </summary>
public class SettingPanel : MonoBehaviour
{
    public Text DateText;

    public void SetSettingPanel()
    {
        // Shows the enum member name and the day, for example 第二学年 第5天.
        DateText.text = GameManager.Instance.CurrentSchoolYear.ToString() + " 第" + Timer.Instance.GetDay.ToString() + "天";
    }

    //保存并返回主菜单
    public void SaveAndReturn()
    {
        SoundManager.Instance.PlayGameClickSound();
        GameManager.Instance.SaveAllDate();
        GameManager.Instance.ReturnToMain();
    }
}
