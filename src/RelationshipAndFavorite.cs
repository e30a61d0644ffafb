using System;
using UnityEngine;

/// <summary>
/// 人物对主角的好感度
/// </summary>
[Serializable]
public class RelationshipAndFavorite
{
    public int FavoriteDegree;

    public int GetFavoriteDegree { get { return FavoriteDegree; } }

    public void FavoriteDegreeIncrease(int delta)
    {
        FavoriteDegree += delta;
        MessageManager.Instance.PushMessageInStack("好感度" + (delta >= 0 ? "+" : "") + delta.ToString());
    }
}
