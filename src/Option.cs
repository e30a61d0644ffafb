/*
 * Shows one OptionInfo as a button that is either active, with its name, money cost and
 * action-point cost, or locked, with its unlock condition. SetOption binds an info and evaluates
 * its condition; UpdateOption evaluates the stored info again. Each condition requires a player
 * property, or a character's favourite degree, to be strictly above a minimum. A click hands the
 * info to CharacterManager, which checks and runs the activity, while OptionBox turns button
 * interactivity on and off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour
{
	[SerializeField]
	private Text OptionNameText;

	[SerializeField]
	private Text OptionEffectText;

	[SerializeField]
	private Sprite Locked;

	[SerializeField]
	private Sprite Active;

	[SerializeField]
	private Text OptionConditionText;

	[SerializeField]
	private Image MoneySpend;

	[SerializeField]
	private Text OptionConsume;

	[HideInInspector]
	public bool IsActive;

	private Image image;

	private Button btn;

	private OptionInfo info;

	/// <summary>
	/// The Button is added at runtime and wired to OnClick; the Image is assumed to be on the same
	/// GameObject.
	/// </summary>
	private void Awake()
	{
		this.image = base.GetComponent<Image>();
		this.btn = base.gameObject.AddComponent<Button>();
		this.btn.onClick.AddListener(this.OnClick);
	}

	/// <summary>
	/// Shows the GameObject and stores info for UpdateOption and OnClick. Condition types with no
	/// case here only log an error and keep the previous look and IsActive.
	/// </summary>
	public void SetOption(OptionInfo info)
	{
		base.gameObject.SetActive(true);
		this.info = info;
		this.OptionNameText.text = info.OptionName;
		switch (info.optionConditionType)
		{
		case OptionConditionType.NoCondition:
			this.ActiveOption(true);
			break;
		case OptionConditionType.OnePropertise:
			// OnePropertise uses only the first property; TwoPropertise needs both checks to pass.
			if (this.CheckPropertiy(info.PropertiseOne, info.propertiseOneMinValue))
			{
				this.ActiveOption(true);
			}
			else
			{
				this.ActiveOption(false);
			}
			break;
		case OptionConditionType.TwoPropertise:
			if (this.CheckPropertiy(info.PropertiseOne, info.propertiseOneMinValue) && this.CheckPropertiy(info.PropertiseTwo, info.propertiseTwoMinValue))
			{
				this.ActiveOption(true);
			}
			else
			{
				this.ActiveOption(false);
			}
			break;
		default:
			Debug.LogError("NoFinishYet");
			break;
		}
	}

	/// <summary>
	/// Repeats the checks in SetOption on the stored info, so SetOption must have run first; it
	/// neither reactivates the object nor replaces info.
	/// </summary>
	public void UpdateOption()
	{
		switch (this.info.optionConditionType)
		{
		case OptionConditionType.NoCondition:
			this.ActiveOption(true);
			break;
		case OptionConditionType.OnePropertise:
			if (this.CheckPropertiy(this.info.PropertiseOne, this.info.propertiseOneMinValue))
			{
				this.ActiveOption(true);
			}
			else
			{
				this.ActiveOption(false);
			}
			break;
		case OptionConditionType.TwoPropertise:
			if (this.CheckPropertiy(this.info.PropertiseOne, this.info.propertiseOneMinValue) && this.CheckPropertiy(this.info.PropertiseTwo, this.info.propertiseTwoMinValue))
			{
				this.ActiveOption(true);
			}
			else
			{
				this.ActiveOption(false);
			}
			break;
		default:
			Debug.LogError("NoFinishYet");
			break;
		}
	}

	/// <summary>
	/// The active branch does not re-enable the button; that is left to SetOptionInteractive, which
	/// OptionBox calls only for options with IsActive set.
	/// </summary>
	private void ActiveOption(bool trueorfalse)
	{
		this.IsActive = trueorfalse;
		if (trueorfalse)
		{
			this.image.sprite = this.Active;
			this.OptionNameText.gameObject.SetActive(true);
			this.OptionConditionText.gameObject.SetActive(false);
			// A money cost of zero or less hides the badge; the action-point label below follows
			// the same rule.
			if (this.info.MoneySpend > 0)
			{
				this.MoneySpend.gameObject.SetActive(true);
				this.MoneySpend.GetComponentInChildren<Text>().text = this.info.MoneySpend.ToString();
			}
			else
			{
				this.MoneySpend.gameObject.SetActive(false);
			}
			if (this.info.ActionPointComsume > 0)
			{
				this.OptionConsume.gameObject.SetActive(true);
				this.OptionConsume.text = "行动力消耗：" + this.info.ActionPointComsume.ToString();
			}
			else
			{
				this.OptionConsume.gameObject.SetActive(false);
			}
		}
		else
		{
			// Locking also disables the button at once, so a locked option cannot be clicked
			// before OptionBox runs.
			this.image.sprite = this.Locked;
			this.btn.interactable = false;
			this.OptionNameText.gameObject.SetActive(false);
			this.OptionConditionText.gameObject.SetActive(true);
			this.MoneySpend.gameObject.SetActive(false);
			this.OptionConsume.gameObject.SetActive(false);
			switch (this.info.optionConditionType)
			{
			case OptionConditionType.OnePropertise:
				// A Skills condition shows SkillOneName instead of a translated name; the text
				// reads name, ">", the minimum, then the unlock suffix, which matches the strict
				// check in CheckPropertiy.
				if (this.info.PropertiseOne.Equals(PlayerPropertiseName.Skills))
				{
					this.OptionConditionText.text = this.info.SkillOneName.ToString() + ">" + this.info.propertiseOneMinValue.ToString() + "解锁";
				}
				else
				{
					this.OptionConditionText.text = this.TranslatePropertiseNameToChinese(this.info.PropertiseOne) + ">" + this.info.propertiseOneMinValue.ToString() + "解锁";
				}
				break;
			case OptionConditionType.TwoPropertise:
				this.OptionConditionText.text = this.TranslatePropertiseNameToChinese(this.info.PropertiseOne) + ">" + this.info.propertiseOneMinValue.ToString() + "且" + this.TranslatePropertiseNameToChinese(this.info.PropertiseTwo) + ">" + this.info.propertiseTwoMinValue.ToString() + "解锁";
				break;
			// These two types get fixed text because CheckPropertiy has no minimum to show for
			// them.
			case OptionConditionType.SpecialEvent:
				this.OptionConditionText.text = "特殊事件解锁";
				break;
			case OptionConditionType.OtherCharacterRelationShip:
				this.OptionConditionText.text = "人物关系解锁";
				break;
			}
		}
	}

	/// <summary>
	/// Every comparison is strictly greater than; for example charm 50 against a minimum of 50
	/// gives false and 51 gives true. Names without a case, Skills included, give false.
	/// </summary>
	private bool CheckPropertiy(PlayerPropertiseName ppn, int MinValue)
	{
		switch (ppn)
		{
		case PlayerPropertiseName.Charm:
			return Player.Instance.playerPropertise.GetCharm > MinValue;
		case PlayerPropertiseName.WillPower:
			return Player.Instance.playerPropertise.GetWillPower > MinValue;
		case PlayerPropertiseName.Lucky:
			return Player.Instance.playerPropertise.GetLucky > MinValue;
		case PlayerPropertiseName.Wisdom:
			return Player.Instance.playerPropertise.GetWisdom > MinValue;
		case PlayerPropertiseName.CharacterRelationship:
		{
			// The character is looked up by info.CharacterOrItemName; if none is found, the method
			// logs an error and the option stays locked.
			Character character = CharacterManager.Instance.GetCharacter(this.info.CharacterOrItemName);
			if (character != null)
			{
				return character.relationshipAndFavorite.GetFavoriteDegree > MinValue;
			}
			Debug.LogError("SomeThingWrong");
			return false;
		}
		default:
			return false;
		}
	}

	/// <summary>
	/// Names without a case map to string.Empty, so the label then begins with "&gt;".
	/// </summary>
	private string TranslatePropertiseNameToChinese(PlayerPropertiseName ppn)
	{
		switch (ppn)
		{
		case PlayerPropertiseName.Charm:
			return "情商";
		case PlayerPropertiseName.Lucky:
			return "幸运";
		case PlayerPropertiseName.WillPower:
			return "意志力";
		case PlayerPropertiseName.Wisdom:
			return "智商";
		case PlayerPropertiseName.CharacterRelationship:
			return "好感度";
		default:
			return string.Empty;
		}
	}

	public void OnClick()
	{
		// TryDoActivity is evaluated only when InfoType matches, because && short-circuits; an
		// InfoType that is neither Character nor Item does nothing.
		if (this.info.InfoType.Equals(NpcLabelType.Character) && CharacterManager.Instance.TryDoActivity(this.info))
		{
			CharacterManager.Instance.DoActivity(this.info.ActivityName, this.info);
		}
		if (this.info.InfoType.Equals(NpcLabelType.Item) && CharacterManager.Instance.TryDoActivity(this.info))
		{
			CharacterManager.Instance.DoItemActivity(this.info.ActivityName, this.info);
		}
	}

	public void SetOptionInteractive(bool TrueOrfalse)
	{
		if (TrueOrfalse)
		{
			this.btn.interactable = true;
		}
		else
		{
			this.btn.interactable = false;
		}
	}
}
