/*
 * Slides a panel of Option slots between hidden and shown positions and keeps their buttons in
 * step with the movement. Options are checked again before showing, made clickable only on
 * arrival, and made unclickable as soon as hiding starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionBox : MonoBehaviour
{
	[SerializeField]
	private Vector3 hidePos;

	[SerializeField]
	private Vector3 ShowPos;

	[SerializeField]
	private float OptionBoxMoveSpeed;

	public List<Option> OptionList = new List<Option>();

	/// <summary>
	/// Slot i takes the info whose OptionOrder is i + 1. Slots at index count or higher are hidden;
	/// with 3 infos and 5 slots, indices 3 and 4 are hidden. A slot with no matching order keeps
	/// its earlier content.
	/// </summary>
	public void InitialOption(List<OptionInfo> OptionInfoList)
	{
		int count = OptionInfoList.Count;
		for (int i = 0; i < this.OptionList.Count; i++)
		{
			foreach (OptionInfo optionInfo in OptionInfoList)
			{
				if (optionInfo.OptionOrder == i + 1)
				{
					this.OptionList[i].SetOption(optionInfo);
				}
			}
			if (i > count - 1)
			{
				this.OptionList[i].gameObject.SetActive(false);
			}
		}
	}

	public void HideImmediate()
	{
		this.SetAllOptionInteractive(false);
		base.transform.localPosition = this.hidePos;
	}

	public void Hide()
	{
		// Stopping running coroutines first keeps a Hide and a Show from moving the box at the
		// same time.
		base.StopAllCoroutines();
		base.StartCoroutine(this.DoHide());
	}

	public void Show()
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.DoShow());
	}

	private IEnumerator DoHide()
	{
		this.SetAllOptionInteractive(false);
		// MoveTowards moves up to OptionBoxMoveSpeed per frame and lands exactly on the target, so
		// the exact Equals check ends the loop.
		while (!base.transform.localPosition.Equals(this.hidePos))
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.hidePos, this.OptionBoxMoveSpeed);
			yield return null;
		}
	}

	private IEnumerator DoShow()
	{
		this.UpdateAllOption();
		while (!base.transform.localPosition.Equals(this.ShowPos))
		{
			base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.ShowPos, this.OptionBoxMoveSpeed);
			yield return null;
		}
		this.SetAllOptionInteractive(true);
	}

	private void SetAllOptionInteractive(bool TrueOrFalse)
	{
		foreach (Option option in this.OptionList)
		{
			if (option.gameObject.activeSelf && option.IsActive)
			{
				option.SetOptionInteractive(TrueOrFalse);
			}
		}
	}

	private void UpdateAllOption()
	{
		foreach (Option option in this.OptionList)
		{
			if (option.gameObject.activeSelf)
			{
				option.UpdateOption();
			}
		}
	}
}
