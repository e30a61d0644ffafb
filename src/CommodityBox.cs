/*
 * Fills the MyCourseTaskBar on the same GameObject with the shop at Start. It walks
 * InteractiveManager.CommodityList in order, putting each run of consecutive items with the same
 * Catogery into one CommodityContent grid, and each grid is preceded by a numbered title. Items
 * are grouped by run, not sorted, so a category that appears in two separate runs gets two
 * sections.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 商品盒子
/// </summary>
public class CommodityBox : MonoBehaviour {
    /// <summary>
    /// 商品的分类标题预设体
    /// </summary>
    public GameObject CatogeryTitlePrefabs;
    /// <summary>
    /// 装物品的格子预设体
    /// </summary>
    public CommodityContent commodityContentPrefabs;

    MyCourseTaskBar CommoditiseBar;

    private void Awake()
    {
        CommoditiseBar = GetComponent<MyCourseTaskBar>();
    }

    private void Start()
    {
        SetCommodityBox();
    }

    public void SetCommodityBox()
    {
        int currentCNum = 1;
        Catogery currentC = Catogery.交通工具;
        // An empty list logs an error and still adds one empty section titled with 交通工具.
        if (InteractiveManager.Instance.CommodityList.Count > 0)
        {
            currentC = InteractiveManager.Instance.CommodityList[0].catogery;
        }
        else
        {
            Debug.LogError("SomethingWrong");
        }
        CommodityContent commoditycontent = Instantiate(commodityContentPrefabs);

        foreach (Commodity commodity in InteractiveManager.Instance.CommodityList)
        {
            // A category change closes the current section by adding its title and grid, then
            // starts a new grid with this item and raises the section number; categories A, A, B
            // yield '1、A' then '2、B'.
            if(commodity.catogery != currentC)
            {
                GameObject title = Instantiate(CatogeryTitlePrefabs);
                title.GetComponentInChildren<Text>().text = currentCNum.ToString() + "、" + currentC.ToString();
                CommoditiseBar.AddItem(title.transform);
                CommoditiseBar.AddItem(commoditycontent.transform);
                commoditycontent = Instantiate(commodityContentPrefabs);
                commoditycontent.AddCommodity(commodity);
                currentC = commodity.catogery;
                currentCNum += 1;
            }
            else
            {
                commoditycontent.AddCommodity(commodity);
            }
        }
        // The last section is added after the loop, because no later category change closes it.
        GameObject LatestTitle = Instantiate(CatogeryTitlePrefabs);
        LatestTitle.GetComponentInChildren<Text>().text = currentCNum.ToString() + "、" + currentC.ToString();
        CommoditiseBar.AddItem(LatestTitle.transform);
        CommoditiseBar.AddItem(commoditycontent.transform);

        AjustCOntentHeight();
    }

    void AjustCOntentHeight()
    {
        CommoditiseBar.AjustHeight();
    }
}
