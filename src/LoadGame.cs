/*
 * Runs the title screen: it uses a stored flag to show or hide the continue button, plays a splash
 * or an update prompt depending on packageFor, raises the character level between runs, and loads
 * the game scene behind a fade. Start picks the path: one channel shows kuaibaoText and checks the
 * update date, while any other channel initialises the ad SDK and the Android SDK and may show the
 * splash. Both paths end in SetMenu. Continue and NewGame share Load, which fades blakCover in and
 * holds scene activation until a per-frame counter reaches 100. A separate path posts a redeem key
 * with a timestamp and an MD5 token.
 */
using System.Collections;
using System.Collections.Generic;
using Datas;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Security;
using System;
using System.Text;
using System.Security.Cryptography;
using AdUnion;

//UI类
public class LoadGame : MonoBehaviour
{

    private static string APP_ID = "YOUR_APP_ID";

    #region 在此编辑渠道
    //设置包发行渠道
    public static PackageFor packageFor = PackageFor.ForKuaibao;

    #endregion

    AsyncOperation async;
    float OriginRight;
    float width;

    /// <summary>
    /// Compared with year*100+month in 强更判断, so store it in that form; a value ending in 06 lets
    /// month 07 of that year show the prompt, but month 06 does not.
    /// </summary>
    [SerializeField]
    int NextVersionTime;   //下一次更新时间
    string NowTime;

    /// <summary>
    /// 遮罩
    /// </summary>
    [SerializeField]
    Image blakCover;

    /// <summary>
    /// 角色成长面板
    /// </summary>
    [SerializeField]
    UIAnimation CharacterUpGradePanel;

    /// <summary>
    /// 选人面板
    /// </summary>
    [SerializeField]
    GameObject SelectCharacterPanel;

    //继续游戏
    [SerializeField]
    GameObject ContinueGameButton;

    /// <summary>
    /// 兑换码面板
    /// </summary>
    [SerializeField]
    UIAnimation EnterKeyPanel;

    /// <summary>
    /// 成就界面
    /// </summary>
    [SerializeField]
    UIAnimation AchivementPanel;

    [SerializeField]
    GameObject 更新提示Panel;

    /// <summary>
    /// 读条
    /// </summary>
    [SerializeField]
    Text LoadingText;

    /// <summary>
    /// 闪屏
    /// </summary>
    [SerializeField]
    UIAnimation SplashFor4399;

    [SerializeField]
    GameObject kuaibaoText;

    /// <summary>
    /// Shared state: Update treats progress as seconds elapsed for the dot animation, while Load
    /// writes load percentages from 0 to 100 into it.
    /// </summary>
    float progress;
    int count;

    //广告
    AdUnion.AdUnionContext adUnionContext;
    AdUnion.AdUnionInterstitial adUnionInterstitial;

    private void Start()
    {
        //根据包类型设置按钮
        SetButtons();
        if (packageFor.Equals(PackageFor.ForKuaibao))
        {
            kuaibaoText.gameObject.SetActive(true);
            强更判断();
            StartCoroutine(SetMenu());
        }
        else
        {
            // The ad SDK is set up before ShowSplash, which then initialises the Android SDK.
            InitAdsSdk();
            kuaibaoText.gameObject.SetActive(false);
            ShowSplash();
        }
    }

    #region 广告
    public void InitAdsSdk()
    {

        adUnionContext = AdUnionContext.GetInstance();
        AdUnionSDK.Init(APP_ID, new OnAuInitListenerProxy());
        //为了能播放对应的视频所以延迟一秒再初始化
        Invoke("InitVideo", 1);
    }

    #endregion
    /// <summary>
    /// 显示闪屏
    /// </summary>
    void ShowSplash()
    {
        // The Android SDK is initialised even when the splash is skipped; Test2 relies on the jo
        // set there.
        Init4399Sdk();
        //不是第一次开，不出闪屏
        if (!GlobalMemery.IsShowSplash)
        {
            // Once the flag is true, later ShowSplash calls go straight to SetMenu unless
            // something resets it.
            StartCoroutine(DoShowSplash());
            GlobalMemery.IsShowSplash = true;
        }
        else
        {
            StartCoroutine(SetMenu());
        }
    }
    IEnumerator DoShowSplash()
    {
        // Fade in 0.6s, hold 0.3s, fade out 0.6s, about 1.5s in total, before the menu sequence
        // starts.
        yield return StartCoroutine(SplashFor4399.FadeIn(0.6f));
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(SplashFor4399.FadeOut(0.6f));
        StartCoroutine(SetMenu());
    }

    AndroidJavaClass jc;
    AndroidJavaObject jo;
    AndroidJavaObject currentActivity;

    /// <summary>
    /// 得到当前界面
    /// </summary>
    /// <returns></returns>
    public AndroidJavaObject GetCurrentActivity()
    {
        if (null == currentActivity)
        {
            currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
        return currentActivity;
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init4399Sdk()
    {
        // Fills jc and jo; Test2 calls jo, so this must run first.
        jc = new AndroidJavaClass("cn.m4399.game.MainActivity");
        jo = jc.CallStatic<AndroidJavaObject>("GetInstance");
        jo.Call("initSDK", GetCurrentActivity());
    }

    public void Test2()
    {
        jo.Call("ShowBuyBox", GetCurrentActivity());
    }

    /// <summary>
    /// 强更判断
    /// </summary>
    void 强更判断()
    {
        // year*100+month turns a plain integer comparison into a month comparison; only a value
        // strictly greater than NextVersionTime shows the prompt.
        int TimeData = DateTime.Now.Year * 100 + DateTime.Now.Month;
        Debug.Log("TimeData" + TimeData);
        if (TimeData > NextVersionTime)
        {
            Show更新提示();
        }

    }

    void Show更新提示()
    {
        更新提示Panel.SetActive(true);
    }

    void SetButtons()
    {
        // 有存档 acts as a flag: 0 hides the continue button and 1 shows it. Any other stored value
        // leaves the button as the scene set it, and a missing key is created as 0.
        if (PlayerPrefs.HasKey("有存档"))
        {
            int haveBackUp = PlayerPrefs.GetInt("有存档");
            if (haveBackUp == 0)
            {
                ContinueGameButton.gameObject.SetActive(false);
            }
            else if (haveBackUp == 1)
            {
                ContinueGameButton.gameObject.SetActive(true);
            }
        }
        else
        {
            PlayerPrefs.SetInt("有存档", 0);
            ContinueGameButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 协程：设置菜单
    /// </summary>
    /// <returns></returns>
    IEnumerator SetMenu()
    {
        // The cover fades out first, so the menu appears before the level bookkeeping runs.
        yield return StartCoroutine(blakCover.GetComponent<UIAnimation>().FadeOut(0.5f));

        //第一局游戏是童年，不需要成长
        if (!PlayerPrefs.HasKey("完成一局游戏"))
        {
            // On the first launch the key is only created as 0, so the level does not change.
            PlayerPrefs.SetInt("完成一局游戏", 0);
        }
        else
        {
            int finishGameOnce = PlayerPrefs.GetInt("完成一局游戏");

            // The level changes only when this flag is exactly 1; this class reads it but never
            // sets it to 1.
            if (finishGameOnce == 1)//已经完成过一局
            {
                //玩过一局之后要调成2级
                if (!PlayerPrefs.HasKey("PipiCharacterLevel"))
                {
                    // The first completed run jumps straight to level 2 without showing the
                    // upgrade panel.
                    PlayerPrefs.SetInt("PipiCharacterLevel", 2);
                    PlayerPrefs.Save();
                }
                else//已经玩过一局，升级
                {
                    int pipiLevel = PlayerPrefs.GetInt("PipiCharacterLevel");
                    //最高只能做到10级，游戏中程度不够的话，还要控制属性等级。
                    if (pipiLevel < 10)
                    {
                        // Each later SetMenu run with the flag at 1 adds one level and shows the
                        // panel; 9 becomes 10, and at 10 nothing changes.
                        PlayerPrefs.SetInt("PipiCharacterLevel", pipiLevel + 1);
                        StartCoroutine(CharacterUpGradePanel.ScaleIn(0.5f));

                    }
                }
            }

        }
    }

    /// <summary>
    /// 载入游戏
    /// </summary>
    void Update()
    {

        // Each second of frame time appends one 。. When the third is appended, the text is
        // replaced in the same frame by LoadingStr, so at most two dots are ever seen.
        if (progress < 1)
        {
            progress += Time.deltaTime;
        }
        else
        {
            LoadingText.text += "。";
            ++count;
            if (count >= 3)
            {
                LoadingText.text = LoadingStr;
                count = 0;

            }
            progress = 0;
        }
    }
    //返回主菜单
    public void ReturnToMain()
    {
        StartCoroutine(DoCloseSelectCharacterPanel());

        SoundManager.Instance.PlayComfirmSound();
    }


    //继续游戏
    public void Continue()
    {
        SoundManager.Instance.PlayComfirmSound();
        StartCoroutine(Load());

    }

    //开始游戏
    public void NewGame()
    {
        // Clearing the flag makes SetButtons hide the continue button on the next menu visit,
        // unless something sets it back to 1.
        PlayerPrefs.SetInt("有存档", 0);
        SoundManager.Instance.PlayComfirmSound();
        StartCoroutine(Load());

    }

    public void OpenSelectCharacterPanel()
    {
        StartCoroutine(DoOpenSelectCharacterPanel());

        SoundManager.Instance.PlayComfirmSound();
    }

    /// <summary>
    /// Both panel switches fade the cover in, change the panel while it is hidden, then start the
    /// fade-out without waiting for it to finish.
    /// </summary>
    IEnumerator DoCloseSelectCharacterPanel()
    {
        yield return StartCoroutine(blakCover.GetComponent<UIAnimation>().FadeIn(0.5f));
        SelectCharacterPanel.SetActive(false);
        StartCoroutine(blakCover.GetComponent<UIAnimation>().FadeOut(0.5f));
    }

    IEnumerator DoOpenSelectCharacterPanel()
    {
        yield return StartCoroutine(blakCover.GetComponent<UIAnimation>().FadeIn(0.5f));
        SelectCharacterPanel.SetActive(true);
        StartCoroutine(blakCover.GetComponent<UIAnimation>().FadeOut(0.5f));
    }

    //打开成就面板
    public void OpenAchivementPanel()
    {
        SoundManager.Instance.PlayComfirmSound();
        StartCoroutine(AchivementPanel.ScaleHalfIn(0.2f));
    }

    public void CloseAchivementPanel()
    {
        SoundManager.Instance.PlayComfirmSound();
        StartCoroutine(AchivementPanel.ScaleHalfOut(0.2f));
    }

    IEnumerator Load()
    {
        //载入进度条
        yield return StartCoroutine(blakCover.GetComponent<UIAnimation>().FadeIn(0.5f));

        int nDisPlayProgress = 0;
        // With allowSceneActivation false, Unity stops reported progress at 0.9, so the loop below
        // exits there and the scene stays inactive until activation is allowed.
        async = SceneManager.LoadSceneAsync("01-Game");
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            progress = (int)(async.progress * 100);
            // The counter climbs one step per frame end toward the real percentage; a jump to 45
            // costs 45 frames.
            while (nDisPlayProgress < progress)
            {
                ++nDisPlayProgress;
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        // Forcing 100 makes the counter finish its last steps, so activation waits for at least
        // 100 frame ends in total.
        progress = 100;
        //progress就行扩大100倍，nDisPlayProgress是LOADING时显示的进度
        while (nDisPlayProgress < progress)
        {
            ++nDisPlayProgress;
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;

    }

    #region 快爆激活码
    public void 快爆激活码测试()
    {
    }
    public void GetKuaibaoExchange(string key)
    {
        StartCoroutine(DoGetKuaibaoExchange(key));
    }


    private string url = "http://huodong.4399.com/hykb/admincodes/codesapi.php";
    private string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";

    IEnumerator GetTime()
    {
        WWW www = new WWW(timeURL);
        while (!www.isDone)
        {
            yield return www;
        }

        // Keeps the text after the first '=' and drops its last three characters; the result
        // becomes the ts field and part of the token.
        string[] TimeArray = www.text.Split('=');
        NowTime = TimeArray[1].Substring(0, TimeArray[1].Length - 3);
    }

    /// <summary>
    /// 发送数据
    /// </summary>
    /// <returns>The data.</returns>
    /// 
    public IEnumerator DoGetKuaibaoExchange(string key)
    {
        // NowTime must be filled before the form is built, so this waits for GetTime; the same
        // value goes into both ts and the token.
        yield return StartCoroutine(GetTime());
        Debug.Log(NowTime);

        WWWForm form = new WWWForm();
        form.AddField("ac", "checkkey");
        form.AddField("ts", NowTime);
        form.AddField("key", key);
        form.AddField("gid", 114111);
        // The token is the lowercase MD5 hex of a fixed prefix, the timestamp, '|', the key and
        // '$'.
        form.AddField("token", UserMd5("YOUR_TOKEN_SALT" + NowTime + "|" + key + "$"));
        WWW www = new WWW(url, form);
        yield return www;

        // The reply is only logged; this method grants nothing.
        if (www.error != null)
        {
            Debug.Log("php请求错误: 代码为" + www.error);
        }
        else
        {
            Debug.Log("php请求成功" + www.text);
        }
    }



    /// <summary>
    /// MD5校验
    /// </summary>
    /// <param name="ConvertString">Convert string.</param>
    public string GetMd5Str(string ConvertString)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // Only bytes 4 to 11 of the hash are formatted, as eight uppercase pairs joined by
        // hyphens, which gives 23 characters.
        string t2 = BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(ConvertString)), 4, 8);
        return t2;
    }

    private string UserMd5(string str)
    {
        string cl = str;
        StringBuilder pwd = new StringBuilder();
        MD5 md5 = MD5.Create();//实例化一个md5对像
                               // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(cl));
        for (int i = 0; i < s.Length; i++)
        {
            // 加密的字符串
            pwd.Append(s[i].ToString("X2"));
        }
        // The 16-byte hash becomes 32 hex digits; X2 produces uppercase, which ToLower converts.
        return pwd.ToString().ToLower();
    }



    #endregion



    string LoadingStr = "Loading";

    #region 打开兑换码面板 
    /// <summary>
    /// 打开兑换码面板 
    /// </summary>
    public void OpendCheckKeyPanel()
    {
        StartCoroutine(EnterKeyPanel.ScaleIn(0.2f));
    }
    #endregion
    #region 打开快爆


    //打开快爆web
    public void OpenKuaibaoWeb()
    {
        Application.OpenURL("https://www.3839.com/a/114111.htm");
    }
    #endregion
    //退出游戏
    public void EndGame()
    {
        Application.Quit();
    }




}
