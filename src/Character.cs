/*
 * Plain serializable record for one character: name, initial, patience and message rate, plus
 * nested favour and place data created along with the object. The Get properties only return the
 * matching fields.
 */
using System;
using UnityEngine;

/// <summary>
/// 一个人物的数据，由CharacterManager从CharacterSetting读出
/// </summary>
[Serializable]
public class Character
{
    public string CharacterName;
    //名字首字母，联系人列表按它排序
    public char CharacterInitials;
    public int Patience;
    //每天发微信消息的概率（0..1）
    public float SendMessageRate;
    public RelationshipAndFavorite relationshipAndFavorite = new RelationshipAndFavorite();
    public CharacterMainPlace CharacterMainPlace = new CharacterMainPlace();

    public string GetCharacterName { get { return CharacterName; } }
    public char GetCharacterInitials { get { return CharacterInitials; } }
    public int GetPatience { get { return Patience; } }
}
