/*
 * Scales itself in on enable; ClosePanel plays a click, scales out and destroys the object. Needs
 * UIAnimation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class TaoBaoPanel : MonoBehaviour
{


    private void OnEnable()
    {
        ShowPanel();
    }

    public void ShowPanel()
    {
        StartCoroutine(GetComponent<UIAnimation>().ScaleIn(0.2f));
    }

    public void ClosePanel()
    {
        SoundManager.Instance.PlayGameClickSound();
        StartCoroutine(DoClosePanel());
    }

    IEnumerator DoClosePanel()
    {
        StartCoroutine(GetComponent<UIAnimation>().ScaleOut(0.2f));
        // Waits slightly less than the 0.2-second scale-out before destroying the object.
        yield return new WaitForSeconds(0.18f);
        Destroy(gameObject);
    }
}
