/*
 * Runs the intro cover and the return to the menu. GameBeggin shows the cover, and SetThis fades
 * in each entry of TextList in turn with a tap sound, waiting for a mouse click before the next
 * one. The cover then fades out. GameOver hides the start button, fades the cover in and starts
 * Load, which loads the menu scene in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameCover : MonoBehaviour
{
    [SerializeField]
    private List<UIAnimation> TextList = new List<UIAnimation>();

    private AsyncOperation async;

    [SerializeField]
    private UIAnimation BegginButton;

    [SerializeField]
    private CanvasGroup cg;

    bool  IsClick, IsReadyToClick;

    private void Update()
    {
        // Clicks count only while a text is fully shown, so a click during a fade-in is ignored.
        if(IsReadyToClick)
        {
            if (Input.GetMouseButtonDown(0))
                IsClick = true;
        }
    }
    IEnumerator SetThis()
    {
        foreach (var element in TextList)
        {
            SoundManager.Instance.PlayTapSound();
            yield return StartCoroutine(element.FadeIn(0.5f));            
            IsReadyToClick = true;

            while (!IsClick)

                yield return null;

            IsReadyToClick = false;
            IsClick = false;
        }
    }
    public IEnumerator GameBeggin()
    {
        cg.alpha = 1;
        yield return StartCoroutine(SetThis());
        yield return StartCoroutine(GetComponent<UIAnimation>().FadeOut(0.5f));
    }
    public void Invisibla()
    {
        cg.alpha = 0;
    }
    public IEnumerator GameOver()
    {
        cg.alpha = 0;
        BegginButton.gameObject.SetActive(false);
        yield return StartCoroutine(GetComponent<UIAnimation>().FadeIn(0.5f));

        StartCoroutine(Load());

    }

    public IEnumerator Load()
    {

        async = SceneManager.LoadSceneAsync("00-Menu");

        // With activation held back, Unity stops progress at 0.9, so the loop waits until loading
        // is done and then lets the scene switch.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {

            yield return null;

        }

        async.allowSceneActivation = true;

    }


}
