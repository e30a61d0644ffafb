/*
 * Serializable pairing of a GameActionType with its time spent.
 */
using System;
using UnityEngine;

[Serializable]
public class GameAction
{
	public GameActionType gameActionType;

	public float TimeSpend;
}
