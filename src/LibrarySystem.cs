/*
 * Shows reading statistics from InteractiveManager.Instance's borrow history and reading title.
 * OnEnable fills the texts and scales the panel in; ClosePanel scales it out and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LibrarySystem : MonoBehaviour
{
    public Text TotalBorrowBookNum;
    public Text PopularScienceBookNum;
    public Text ArtsBookNum;
    public Text classicsBookNum;
    public Text Percent;
    public Text Achivement;//称号
    public Text CharmReward;
    public Text FindBookRate;//找到好书的概率

    private void OnEnable()
    {
        SetLibraryInfo();
        StartCoroutine(GetComponent<UIAnimation>().ScaleIn(0.2f));
    }
    //更新信息
    void SetLibraryInfo()
    {
        TotalBorrowBookNum.text = "总阅读图书数量：" + InteractiveManager.Instance.borrowHistory.GetTotalBorrowNum.ToString();
        PopularScienceBookNum.text = "科普类图书阅读数量：" + InteractiveManager.Instance.borrowHistory.PopularScienceBorrowNum.ToString();
        ArtsBookNum.text = "艺术类图书阅读数量：" + InteractiveManager.Instance.borrowHistory.ArtsBorrowNum.ToString();
        classicsBookNum.text = "经典类图书阅读数量：" + InteractiveManager.Instance.borrowHistory.ClassicsBorrowNum.ToString();
        // Percent is a fraction, so 0.35 displays as 35%; FindGoodBookRate below is printed
        // without scaling.
        Percent.text = (InteractiveManager.Instance.Percent * 100.0f).ToString() + "%";
        Achivement.text = InteractiveManager.Instance.readingTitle.ToString();
        // The title's enum name is shown as the achievement and its integer value as the charm
        // bonus, so a title valued 3 shows 魅力+3.
        CharmReward.text = "魅力+" + ((int)(InteractiveManager.Instance.readingTitle)).ToString();
        FindBookRate.text = "当前找到好书的概率：" + InteractiveManager.Instance.FindGoodBookRate.ToString() + "%";
    }


    public void ClosePanel()
    {
        StartCoroutine(DoClosePanel());
    }

    IEnumerator DoClosePanel()
    {
        StartCoroutine(gameObject.GetComponent<UIAnimation>().ScaleOut(0.2f));
        // Waits just under the 0.2s scale-out, then destroys; the animation runs on this
        // component, so destroying it stops that too.
        yield return new WaitForSeconds(0.18f);
        Destroy(gameObject);
    }

}
