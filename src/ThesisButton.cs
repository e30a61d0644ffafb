/*
 * Labels a button with a thesis title and forwards clicks to a callback. Each SetThesisButton call
 * adds a listener without removing earlier ones, so reused buttons fire every callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ThesisButton : MonoBehaviour
{
    public Text ThesisTitle=null;
    
    /// <summary>
    /// 这个按钮被第二次选中的时候打开这篇论文
    /// </summary>
    public Thesis ThisThesis=null;

    public Button btn = null;
    /// <summary>
    /// 设置标题页的按钮
    /// </summary>
    /// <param name="thisThesis"></param>
    /// <param name="Onclick"></param>
    public void SetThesisButton(Thesis thisThesis,Action Onclick )
    {
        ThesisTitle.text = thisThesis.ThesisTitle;
        ThisThesis = thisThesis;
        btn.onClick.AddListener(() =>
        {
            Onclick();
        });
    }
}
