/*
 * Shows the student card, refreshing the year, money and four attributes from the player each time
 * it opens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 学生证：学年、金钱和属性
/// </summary>
public class StudentCard : MonoBehaviour
{
    public Text SchoolYearText;
    public Text MoneyText;
    public Text PropertiseText;

    public void ShowIn()
    {
        PlayerPropertise pp = Player.Instance.playerPropertise;
        SchoolYearText.text = GameManager.Instance.CurrentSchoolYear.ToString();
        MoneyText.text = "金钱：" + Player.Instance.GetMoney.ToString();
        PropertiseText.text = "智商：" + pp.GetWisdom + "  情商：" + pp.GetCharm + "  意志力：" + pp.GetWillPower + "  幸运：" + pp.GetLucky;
        // The texts are filled before activation, so the card appears with current values.
        gameObject.SetActive(true);
    }

    public void ShowOut()
    {
        gameObject.SetActive(false);
    }
}
