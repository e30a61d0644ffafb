using UnityEngine;

/// <summary>
/// 竖直排列的列表：加入条目，高度等于所有条目高度之和
/// </summary>
public class MyCourseTaskBar : MonoBehaviour
{
    public void AddItem(Transform item)
    {
        item.SetParent(transform);
    }

    public void AjustHeight()
    {
        float height = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            height += transform.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
        }
        RectTransform rect = GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
    }
}
