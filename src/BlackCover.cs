using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一天结束时的黑幕，显示下一天的标题
/// </summary>
public class BlackCover : MonoBehaviour
{
    public Text Title;
}
