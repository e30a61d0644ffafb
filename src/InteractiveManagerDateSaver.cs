/*
 * Serializable record of win rate, win points, mail names, received-mail first sentences and
 * commodities; its lists start empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InteractiveManagerDateSaver
{
	public int CurrentWinRate;

	public int CurrentWinPoint;

	public List<string> MailistName = new List<string>();

	public List<string> RecieveMailFirstSentenceList = new List<string>();

	public List<Commodity> CommoditiseList = new List<Commodity>();
}
