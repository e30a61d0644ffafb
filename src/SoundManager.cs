/*
 * Plays UI sound effects through one AudioSource on the same GameObject, reached via the static
 * Instance.
 */
using UnityEngine;

/// <summary>
/// 播放音效
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    //同一物体上的AudioSource
    private AudioSource audioSource;

    public AudioClip ComfirmSound;
    public AudioClip GameClickSound;
    public AudioClip TapSound;
    public AudioClip WechatSound;

    private void Awake()
    {
        if (Instance == null)
        {
            // The first SoundManager to wake stays as Instance, and later ones never replace it.
            Instance = this;
        }
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayComfirmSound()
    {
        // PlayOneShot lets clips overlap instead of cutting off one that is already playing.
        audioSource.PlayOneShot(ComfirmSound);
    }

    public void PlayGameClickSound()
    {
        audioSource.PlayOneShot(GameClickSound);
    }

    public void PlayTapSound()
    {
        audioSource.PlayOneShot(TapSound);
    }

    public void PlayWechatSound()
    {
        audioSource.PlayOneShot(WechatSound);
    }
}
