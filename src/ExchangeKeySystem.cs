/*
 * Drives a redeem-code panel and chooses its layout from a PlayerPrefs flag: before redemption it
 * shows a hint and a link to get a code, and afterwards it shows a toggle and a success text.
 * TryExchange strips spaces from the typed code, locks the confirm button and starts
 * DoGetKuaibaoExchange. That coroutine first waits for GetTime to fill NowTime. It then posts the
 * code, the timestamp and an MD5 token to a server and reads a three-character status from the
 * reply. ExchangeSucced or ExchangeFailure ends the wait that ExchangeBeggin started, which Update
 * shows as a counting message, and re-enables the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.Security.Cryptography;
using System.Text;
public class ExchangeKeySystem : MonoBehaviour
{
    public InputField inputField;

    public Button ComfirmButton;

    public Button ReturnButton;

    public Text Title;

    public Text Url;

    public Text ExchangeSuccess;

    public Toggle toggle;

    private string ExChangeUrl4399 = "http://fahao.4399.cn/libao-wap-id-75954.html?from=singlemessage";

    private string ExChangeUrlKuaibao = "https://m.3839.com/article/893297.html";

    /// <summary>
    /// Set only by GetTime; DoGetKuaibaoExchange uses it both as the ts field and inside the token,
    /// so the two always carry the same value.
    /// </summary>
    private string NowTime;

    private string url = "http://huodong.4399.com/hykb/admincodes/codesapi.php";

    private string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";

    public Text Message;

    /// <summary>
    /// True from ExchangeBeggin until ExchangeSucced or ExchangeFailure runs; only while it is true
    /// does Update advance the counter.
    /// </summary>
    private bool IsChecking;

    /// <summary>
    /// Accumulates frame time; when it reaches timer (one second) the message is refreshed and time
    /// goes back to 0.
    /// </summary>
    private float time = 1f;

    private float timer = 1f;

    private float sinceExchangeBeggin;

    /// <summary>
    /// Stays false while SetExchangeKeySystem assigns toggle.isOn. SetExchange ignores calls while
    /// it is false, so that assignment does not flip the stored setting if the toggle's change
    /// event calls SetExchange.
    /// </summary>
    private bool istoggleOn;

    private void OnEnable()
    {
        SetExchangeKeySystem();
    }

    private void SetExchangeKeySystem()
    {
        // On first run the redeemed flag is stored as 0, meaning not yet redeemed; ExchangeSucced
        // later writes 1.
        if (!PlayerPrefs.HasKey("已兑换物品"))
        {
            PlayerPrefs.SetInt("已兑换物品", 0);
        }
        if (PlayerPrefs.GetInt("已兑换物品") == 0)
        {
            Title.gameObject.SetActive(value: true);
            if (LoadGame.packageFor.Equals(PackageFor.For4399))
            {
                Title.text = "听说在4399游戏盒中有兑换码获取，快去看看吧~~";
                Url.text = "点击获取兑换码";
            }
            else
            {
                Title.text = "没有兑换码？没关系，点击下方链接查看获取教程！";
                Url.text = "查看兑换码获取教程";
            }
            Url.gameObject.SetActive(value: true);
            toggle.gameObject.SetActive(value: false);
            ExchangeSuccess.gameObject.SetActive(value: false);
        }
        else
        {
            Title.gameObject.SetActive(value: false);
            Url.gameObject.SetActive(value: false);
            toggle.gameObject.SetActive(value: true);
            ExchangeSuccess.gameObject.SetActive(value: true);
        }
        Debug.Log("开启兑换功能" + PlayerPrefs.GetInt("开启兑换功能"));
        istoggleOn = false;
        // If the enable setting was never saved, the toggle keeps whatever state it already has.
        if (PlayerPrefs.HasKey("开启兑换功能"))
        {
            if (PlayerPrefs.GetInt("开启兑换功能") == 1)
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }
        istoggleOn = true;
    }

    public void OpenExchangeUrl()
    {
        if (LoadGame.packageFor.Equals(PackageFor.For4399))
        {
            Application.OpenURL(ExChangeUrl4399);
        }
        else
        {
            Application.OpenURL(ExChangeUrlKuaibao);
        }
    }

    private void Update()
    {
        if (IsChecking)
        {
            // ExchangeBeggin sets time to 1, so the first frame after a start already meets timer
            // and shows 0. Later frames show 1, 2 and so on, about once a second.
            time += Time.deltaTime;
            if (time >= timer)
            {
                Message.text = "兑换中。。（" + sinceExchangeBeggin + "）";
                sinceExchangeBeggin += 1f;
                time = 0f;
            }
        }
    }

    public void OpenExchangeAbility()
    {
        PlayerPrefs.SetInt("开启兑换功能", 1);
    }

    public void SetExchange()
    {
        if (istoggleOn)
        {
            // Flips the stored setting: 1 becomes 0, and 0 or a missing key becomes 1.
            if (PlayerPrefs.GetInt("开启兑换功能") == 1)
            {
                PlayerPrefs.SetInt("开启兑换功能", 0);
            }
            else
            {
                PlayerPrefs.SetInt("开启兑换功能", 1);
            }
        }
    }

    public void TryExchange()
    {
        if (!PlayerPrefs.HasKey("已兑换物品"))
        {
            PlayerPrefs.SetInt("已兑换物品", 0);
        }
        // A request is sent only when the code has not yet been redeemed; otherwise the panel just
        // says it was already redeemed.
        if (PlayerPrefs.GetInt("已兑换物品") == 0)
        {
            ExchangeBeggin();
            string text = inputField.text;
            // Only ordinary spaces are removed, so a code typed as 'AB CD' is sent as 'ABCD'.
            text = text.Replace(" ", string.Empty);
            Debug.Log(text);
            StartCoroutine(DoGetKuaibaoExchange(text));
        }
        else
        {
            Message.text = "您已成功兑换，请勿重复兑换！";
        }
    }

    private IEnumerator GetTime()
    {
        UnityWebRequest webRequest = new UnityWebRequest(timeURL);
        webRequest.timeout = 10;
        DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
        webRequest.downloadHandler = dH;
        yield return webRequest.SendWebRequest();
        // On a network or HTTP error the failure message is shown and NowTime keeps its previous
        // value.
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            ExchangeFailure("找不到网络");
            Debug.Log(webRequest.error);
            yield break;
        }
        Debug.Log(webRequest.downloadHandler == null);
        Debug.Log(webRequest.downloadHandler.text);
        // The body is split on '=' and the part after the first '=' loses its last three
        // characters; for a body 'x=1234567', NowTime becomes '1234'.
        string[] array = webRequest.downloadHandler.text.Split('=');
        NowTime = array[1].Substring(0, array[1].Length - 3);
    }

    public IEnumerator DoGetKuaibaoExchange(string key)
    {
        // GetTime runs to completion first, so NowTime is set before it goes into the form and the
        // token.
        yield return StartCoroutine(GetTime());
        Debug.Log(NowTime);

        WWWForm form = new WWWForm();
        form.AddField("ac", "checkkey");
        string temp = NowTime;
        form.AddField("ts", temp);
        form.AddField("key", key);
        form.AddField("gid", "GAME_ID_PLACEHOLDER");
        // The token is the lowercase MD5 hex of a fixed prefix, the timestamp, '|', the key and
        // '$', which ties it to this exact ts and key pair.
        string token = UserMd5("TOKEN_SALT_PLACEHOLDER" + NowTime + "|" + key + "$");
        form.AddField("token", token);
        UnityWebRequest webRequest = UnityWebRequest.Post(url, form);
        DownloadHandlerBuffer dH = new DownloadHandlerBuffer();
        webRequest.downloadHandler = dH;
        webRequest.timeout = 10;
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            Debug.Log(webRequest.error);
            ExchangeFailure("找不到网络");
            yield break;
        }
        // The status is the three characters starting at index 8 of the response body. '100'
        // counts as success, and any other value is passed to ExchangeFailure as the reason code.
        if (webRequest.downloadHandler.text.Substring(8, 3) == "100")
        {
            ExchangeSucced();
        }
        else
        {
            ExchangeFailure(webRequest.downloadHandler.text.Substring(8, 3));
        }
    }

    private string UserMd5(string str)
    {
        string text = str;
        StringBuilder stringBuilder = new StringBuilder();
        MD5 mD = MD5.Create();
        byte[] array = mD.ComputeHash(Encoding.UTF8.GetBytes(text));
        for (int i = 0; i < array.Length; i++)
        {
            // Each of the 16 hash bytes becomes two hex digits, giving 32 characters, which are
            // lowercased on return.
            stringBuilder.Append(array[i].ToString("X2"));
        }
        return stringBuilder.ToString().ToLower();
    }

    public void ExchangeBeggin()
    {
        IsChecking = true;
        sinceExchangeBeggin = 0f;
        time = 1f;
        // Disabling the button blocks a second request while this one runs.
        ComfirmButton.interactable = false;
    }

    public void ExchangeFailure(string Code)
    {
        IsChecking = false;
        if (Code == "103" && Code == "103")
        {
            Message.text = "兑换失败！失败原因为:兑换码错误！";
        }
        else if (Code == "108")
        {
            Message.text = "兑换失败！失败原因为:兑换码已经使用过！";
        }
        else
        {
            // Codes other than the two named ones, including the network text sent by the error
            // branches, are shown as they are.
            Message.text = "兑换失败！失败原因为:" + Code;
        }
        ComfirmButton.interactable = true;
    }

    public void ExchangeSucced()
    {
        IsChecking = false;
        Message.text = "兑换成功！";
        // Writes the redeemed flag and the enable setting, then reruns SetExchangeKeySystem so the
        // panel switches to the redeemed layout with the toggle on.
        PlayerPrefs.SetInt("已兑换物品", 1);
        OpenExchangeAbility();
        SetExchangeKeySystem();
        ComfirmButton.interactable = true;
    }

    public void Return()
    {
        // Closes the panel by scaling out the UIAnimation on this object or a parent over 0.2
        // seconds.
        StartCoroutine(GetComponentInParent<UIAnimation>().ScaleOut(0.2f));
    }
}
