/*
 * Builds fade and scale coroutines on Play, which calls a setter each frame with progress from 0
 * toward 1, ends at exactly 1, and deactivates the object for Out variants. Fades use a
 * CanvasGroup added on demand. Callers must run the returned enumerator, for example with
 * StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// UI动画：淡入淡出、缩放。In先激活物体，Out结束时隐藏物体
/// </summary>
public class UIAnimation : MonoBehaviour
{
    public IEnumerator FadeIn(float time)
    {
        // This runs when FadeIn is called, not when the coroutine starts, because the method only
        // returns Play's enumerator.
        gameObject.SetActive(true);
        CanvasGroup cg = GetCanvasGroup();
        return Play(time, p => cg.alpha = p, false);
    }

    public IEnumerator FadeOut(float time)
    {
        CanvasGroup cg = GetCanvasGroup();
        return Play(time, p => cg.alpha = 1 - p, true);
    }

    public IEnumerator ScaleIn(float time)
    {
        gameObject.SetActive(true);
        return Play(time, p => transform.localScale = Vector3.one * p, false);
    }

    public IEnumerator ScaleOut(float time)
    {
        return Play(time, p => transform.localScale = Vector3.one * (1 - p), true);
    }

    public IEnumerator ScaleHalfIn(float time)
    {
        gameObject.SetActive(true);
        // Scales from 0.5 to 1; at p = 0.5 the scale is 0.75.
        return Play(time, p => transform.localScale = Vector3.one * (0.5f + p / 2), false);
    }

    public IEnumerator ScaleHalfOut(float time)
    {
        return Play(time, p => transform.localScale = Vector3.one * (1 - p / 2), true);
    }

    //每帧按进度（0到1）设置一次
    IEnumerator Play(float time, Action<float> set, bool hideAtEnd)
    {
        // With a time of 0 the loop is skipped and the final value is set at once.
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            set(t / time);
            yield return null;
        }
        set(1);
        if (hideAtEnd)
        {
            gameObject.SetActive(false);
        }
    }

    CanvasGroup GetCanvasGroup()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();
        if (cg == null)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
        }
        return cg;
    }
}
