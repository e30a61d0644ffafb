/*
 * Counts borrows in three categories; GetTotalBorrowNum sums them on each read, so the total is
 * never stored.
 */
using System;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class BorrowHistory
{
	public int PopularScienceBorrowNum;

	public int ClassicsBorrowNum;

	public int ArtsBorrowNum;

	public int GetTotalBorrowNum
	{
		get
		{
			return this.PopularScienceBorrowNum + this.ClassicsBorrowNum + this.ArtsBorrowNum;
		}
	}
}
