/*
 * JsonUtility-serializable records that GameManager writes to gamesave.save and reads back on
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Buff
{
	public string BuffName;

	public int BuffRemain;
}

[Serializable]
public class GameManagerSaver
{
	public List<Buff> BuffList;

	public SchoolYear CurrentYear;

	public int Day;

	public int ActionPoint;

	public int AdsHasShow;

	public float 行动力减少系数;
}
