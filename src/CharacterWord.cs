/*
 * Drives the dialogue box. Each Do* coroutine fills the name, favour and patience labels, scales
 * the box in, and splits the text on the full-width '；' separator. It types each piece letter by
 * letter, waits for a left click before the next piece, and scales the box out after the last.
 * Update turns a click into waitForClick only while ClickerContinueIsReady is set;
 * ShowContinueText sets that flag after the continue prompt has faded in and HideContinueText
 * clears it, so clicks made during typing are ignored. The ShowGain variants first append
 * MessageManager's stacked message text as an extra final piece. All variants share output and the
 * click flags, so only one should run at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// 控制ChatBox的组件
/// </summary>
public class CharacterWord : MonoBehaviour {

	public Text Content;
	public Text CharacterName;
    public Text CharacterFavorite;
    public Text CharacterPatience;
    [SerializeField]
	protected float WriteCharacterSpeed;
	public Text ClickerContinue;
    /// <summary>
    /// True only between the end of ShowContinueText and the start of HideContinueText; it gates
    /// click capture in Update.
    /// </summary>
    bool ClickerContinueIsReady;
    /// <summary>
    /// Latched by Update and reset by the wait loop in the Do* coroutines that consumes it.
    /// </summary>
    bool waitForClick;
    UIAnimation uiAnimation;

    /// <summary>
    /// Reused buffer for the piece being typed; it is cleared at the start of each DoSentence.
    /// </summary>
    protected StringBuilder output = new StringBuilder();
	// Use this for initialization
	void Awake () {
        // UIAnimation must be on the same GameObject, since ScaleIn and ScaleOut are called on it.
        uiAnimation = GetComponent<UIAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
	    // A click is remembered until a wait loop consumes it, so a click landing between frames
	    // of that loop still advances the dialogue.
	    if (ClickerContinueIsReady && Input.GetMouseButtonDown(0))
        {
            waitForClick = true;
        }
	}

	public IEnumerator DoContent(Character character,string content)
	{
		CharacterName.text = character.GetCharacterName;
        CharacterFavorite.text = "好感度：" + character.relationshipAndFavorite.GetFavoriteDegree.ToString();
        CharacterPatience.text = "耐心：" + character.GetPatience.ToString();
		Content.text = string.Empty;
        yield return StartCoroutine(uiAnimation.ScaleIn(0.2f));
		// Regex.Split gives one piece more than the number of separators: 'a；b' gives two pieces
		// and text without a separator gives one. A trailing separator yields an empty final piece
		// that still needs a click.
		string[] sentence = Regex.Split(content, "；");
		for(int i = 0;i < sentence.Length;i++)
		{
			yield return StartCoroutine(DoSentence(sentence[i]));
            // Polls once per frame until Update has latched a click, then clears the latch so the
            // same click cannot advance two pieces.
            while (true)
            {
                if (waitForClick)
                {
                    waitForClick = false;
                    break;
                }
                yield return null;
            }
            // Hides the prompt and disables click capture before the next piece is typed.
            yield return StartCoroutine(HideContinueText());
        }
        yield return StartCoroutine(uiAnimation.ScaleOut(0.2f));
    }

    /// <summary>
    /// 无名氏说话
    /// </summary>
    public IEnumerator DoNobodyContent(string NobodyName, string content)
    {
        CharacterName.text = NobodyName;
        // Dashes stand in for favour and patience because no Character is given to read them from.
        CharacterFavorite.text = "-";
        CharacterPatience.text = "-";
        Content.text = string.Empty;
        yield return StartCoroutine(uiAnimation.ScaleIn(0.2f));
        string[] sentence = Regex.Split(content, "；");
        for (int i = 0; i < sentence.Length; i++)
        {
            yield return StartCoroutine(DoSentence(sentence[i]));
            while (true)
            {
                if (waitForClick)
                {
                    waitForClick = false;
                    break;
                }
                yield return null;
            }
            yield return StartCoroutine(HideContinueText());
        }
        yield return StartCoroutine(uiAnimation.ScaleOut(0.2f));
    }

    public IEnumerator DoNobodyContentAndShowGain(string NobodyName,string content)
    {
        // The gain text becomes an extra bracketed piece only when it is non-empty; content 'x'
        // with gain 'g' becomes 'x；(g)', which is two pieces.
        string gain = MessageManager.Instance.GetStackMessageStr();
        if (gain.Length != 0)
        {
            content = content + "；(" + gain + ")";
        }
        CharacterName.text = NobodyName;
        CharacterFavorite.text = "-";
        CharacterPatience.text = "-";
        Content.text = string.Empty;
        yield return StartCoroutine(uiAnimation.ScaleIn(0.2f));
        string[] sentence = Regex.Split(content, "；");
        for (int i = 0; i < sentence.Length; i++)
        {
            yield return StartCoroutine(DoSentence(sentence[i]));
            while (true)
            {
                if (waitForClick)
                {
                    waitForClick = false;
                    break;
                }
                yield return null;
            }
            yield return StartCoroutine(HideContinueText());
        }
        yield return StartCoroutine(uiAnimation.ScaleOut(0.2f));
    }

    public IEnumerator DoContentAndShowGain(Character character,string content)
    {
        string gain = MessageManager.Instance.GetStackMessageStr();
        if (gain.Length != 0)
        {
            content = content + "；(" + gain + ")";
        }
        CharacterName.text = character.GetCharacterName;
        CharacterFavorite.text = "好感度：" + character.relationshipAndFavorite.GetFavoriteDegree.ToString();
        CharacterPatience.text = "耐心：" + character.GetPatience.ToString();
        Content.text = string.Empty;
        yield return StartCoroutine(uiAnimation.ScaleIn(0.2f));
        string[] sentence = Regex.Split(content, "；");
        for (int i = 0; i < sentence.Length; i++)
        {
            yield return StartCoroutine(DoSentence(sentence[i]));
            while (true)
            {
                if (waitForClick)
                {
                    waitForClick = false;
                    break;
                }
                yield return null;
            }

            yield return StartCoroutine(HideContinueText());
        }
        yield return StartCoroutine(uiAnimation.ScaleOut(0.2f));
    }

    /// <summary>
    /// Types one piece. The prompt is hidden and the buffer cleared, then one character is appended
    /// per step, with the tap sound on characters 0, 4, 8 and so on. The prompt is shown again at
    /// the end.
    /// </summary>
    IEnumerator DoSentence(string sentence)
	{
        yield return StartCoroutine(HideContinueText());
		output.Remove(0,output.Length);
		for(int i = 0; i < sentence.Length;i++)
		{
			string letter = sentence.Substring(i,1);
			output.Append(letter);
			Content.text  = output.ToString();
            if(i % 4 == 0)
            {
                SoundManager.Instance.PlayTapSound();
            }
            yield return new WaitForSeconds(1 / WriteCharacterSpeed);
		}
        yield return StartCoroutine(ShowContinueText());
    }

    IEnumerator HideContinueText()
    {
        ClickerContinueIsReady = false;
        // The flag is cleared before the 0.05 s fade on the prompt's own UIAnimation, so clicks
        // made during the fade are not captured.
        yield return StartCoroutine(ClickerContinue.GetComponent<UIAnimation>().FadeOut(0.05F));
    }

    IEnumerator ShowContinueText()
    {
        // The flag is set only after the fade-in has finished.
        yield return StartCoroutine(ClickerContinue.GetComponent<UIAnimation>().FadeIn(0.05F));
        ClickerContinueIsReady = true;
    }
}
