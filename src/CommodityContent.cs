/*
 * Holds one category's items in a three-column grid and resizes its own height after each item is
 * added.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 一个格子装一类物品
/// </summary>
public class CommodityContent : MonoBehaviour {
    /// <summary>
    /// 商品展示模块的预设体
    /// </summary>
    public CommodityDisplay CommodityDisplayPrefabs;
    
    RectTransform Content;
    GridLayoutGroup gridLayoutGroup;
    private void Awake()
    {
        gridLayoutGroup = GetComponent<GridLayoutGroup>();
        Content = GetComponent<RectTransform>();
    }

    public void AddCommodity(Commodity commodity)
    {
        CommodityDisplay commodityDisplay = Instantiate(CommodityDisplayPrefabs, transform);
        commodityDisplay.SetCommodityDisplay(commodity);
        // Rows round up over three columns: 4 items give 3/3+1 = 2 rows, for a height of
        // 2×cellSize.y + 2×padding.top + one spacing.y.
        int rows = (transform.childCount - 1)/3 + 1 ;
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, (rows) * gridLayoutGroup.cellSize.y + gridLayoutGroup.padding.top * 2 + gridLayoutGroup.spacing.y * (rows - 1));
    }
}
