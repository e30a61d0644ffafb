using UnityEngine;

/// <summary>
/// 场景中可点击物体的基类（人物标签、书桌、床）
/// </summary>
public class InterableObject : MonoBehaviour
{
    //物体激活且组件启用时才能点击
    public bool GetIsActive { get { return gameObject.activeInHierarchy && enabled; } }

    //子类在开始时取得自己要用的引用（如MyBed）
    public virtual void Start()
    {
    }
}
