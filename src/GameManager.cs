/*
 * Drives the game's lifecycle from a scene singleton. Start picks an ad SDK by packageFor,
 * subscribes handlers to SchoolYearBegginEvent, then starts a new game or loads a save depending
 * on a PlayerPrefs flag. A new game initialises each manager in turn and raises
 * SchoolYearBegginEvent; a load restores each manager from its own save and then rechecks place
 * events. Rewarded videos from either SDK grant 100 action points or a DetailBox commodity, routed
 * by adsFor or by scene ID. Saving writes this class's state as JSON to gamesave.save and sets the
 * flag to 1, while ending or losing the game sets it back to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using AdUnion;
using Together;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Raised once per new school year and once when a new game begins; Start subscribes
	/// GlobalMemery.DayGone and ResetAdsTime, so each raise also resets AdsHasShow.
	/// </summary>
	public event GameManager.SchoolYearBeggin SchoolYearBegginEvent;

	/// <summary>
	/// Only the first GameManager to wake becomes Instance; any later one leaves Instance as it
	/// was.
	/// </summary>
	private void Awake()
	{
		if (GameManager.Instance == null)
		{
			GameManager.Instance = this;
		}
	}

	private void Start()
	{
		// The For4399 package builds its AdUnion video up front; every other package initialises
		// TGSDK and its callbacks.
		if (this.packageFor.Equals(PackageFor.For4399))
		{
			this.InitVideo();
		}
		else
		{
			this.InitYomob();
		}
		// Handlers are attached before GameBeggin runs, so the event raised inside DoGameBeggin
		// already reaches DayGone and ResetAdsTime.
		this.SchoolYearBegginEvent += GlobalMemery.DayGone;
		this.SchoolYearBegginEvent += this.ResetAdsTime;
		Timer.Instance.AfterDayPassEvent += GlobalMemery.DayGone;
		this.GameBeggin();
		if (this.packageFor.Equals(PackageFor.For4399))
		{
			this.LabelFor4399.gameObject.SetActive(true);
		}
		else
		{
			this.LabelFor4399.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Grants the reward for a finished AdUnion video according to adsFor, which ShowGetGoodsVideo
	/// or ShowVideo set just before showing it.
	/// </summary>
	public void VideoSuceessFor4399()
	{
		if (this.adsFor.Equals(AdsFor.Goods))
		{
			UnityEngine.Object.FindObjectOfType<DetailBox>().GetCommodyByAds();
		}
		else if (this.adsFor.Equals(AdsFor.ActionPoint))
		{
			// Only the action-point reward calls VideoComplete, so goods videos leave AdsHasShow
			// unchanged; the TGSDK handler below follows the same rule.
			Timer.Instance.ActionPointGainAndNoDisplay(100);
			this.VideoComplete();
		}
	}

	private void InitYomob()
	{
		// PreloadAd must run after Initialize, and its callbacks are in place before the preload
		// request it makes.
		TGSDK.Initialize("YOUR_TGSDK_APP_ID", "YOUR_TGSDK_CHANNEL_ID");
		this.PreloadAd();
		// Assigned after PreloadAd, so this rewarding handler replaces PreloadAd's logging-only
		// AdCloseCallback; the last assignment wins.
		TGSDK.AdCloseCallback = new Action<string, string, bool>(delegate(string scene, string name, bool award)
		{
			// The scene ID tells which reward to grant; when award is false no reward is given and
			// a red retry message appears instead.
			if (scene == "YOUR_ACTION_POINT_SCENE_ID")
			{
				if (award)
				{
					Timer.Instance.ActionPointGainAndNoDisplay(100);
					this.VideoComplete();
				}
				else
				{
					MessageManager.Instance.ShowMessageImmediate("播放广告失败,请稍后重试,或者重新进入游戏", MessageColor.Red);
				}
			}
			else if (scene == "YOUR_GOODS_SCENE_ID")
			{
				if (award)
				{
					UnityEngine.Object.FindObjectOfType<DetailBox>().GetCommodyByAds();
				}
				else
				{
					MessageManager.Instance.ShowMessageImmediate("播放广告失败,请稍后重试,或者重新进入游戏", MessageColor.Red);
				}
			}
		});
	}

	/// <summary>
	/// Installs logging-only TGSDK callbacks, then requests a preload, so every SDK event is
	/// written to the log.
	/// </summary>
	public void PreloadAd()
	{
		TGSDK.PreloadAdSuccessCallback = new Action<string>(delegate(string msg)
		{
			Debug.Log("PreloadAdSuccessCallback : " + msg);
		});
		TGSDK.PreloadAdFailedCallback = new Action<string>(delegate(string msg)
		{
			Debug.Log("PreloadAdFailedCallback : " + msg);
		});
		TGSDK.InterstitialLoadedCallback = new Action<string>(delegate(string msg)
		{
			Debug.Log("InterstitialLoadedCallback : " + msg);
		});
		TGSDK.InterstitialVideoLoadedCallback = new Action<string>(delegate(string msg)
		{
			Debug.Log("InterstitialVideoLoadedCallback : " + msg);
		});
		TGSDK.AwardVideoLoadedCallback = new Action<string>(delegate(string msg)
		{
			Debug.Log("AwardVideoLoadedCallback : " + msg);
		});
		TGSDK.AdShowSuccessCallback = new Action<string, string>(delegate(string scene, string msg)
		{
			Debug.Log("AdShow : " + scene + " SuccessCallback : " + msg);
		});
		TGSDK.AdShowFailedCallback = new Action<string, string, string>(delegate(string scene, string msg, string err)
		{
			Debug.Log("AdShow : " + scene + " FailedCallback : " + msg + ", " + err);
		});
		TGSDK.AdCloseCallback = new Action<string, string, bool>(delegate(string scene, string msg, bool award)
		{
			Debug.Log("AdClose : " + scene + " Callback : " + msg + " Award : " + award);
		});
		TGSDK.AdClickCallback = new Action<string, string>(delegate(string scene, string msg)
		{
			Debug.Log("AdClick : " + scene + " Callback : " + msg);
		});
		TGSDK.PreloadAd();
	}

	/// <summary>
	/// For4399 creates the video lazily if InitVideo has not run; other packages go through the
	/// TGSDK goods scene.
	/// </summary>
	public void ShowGetGoodsVideo()
	{
		if (this.packageFor.Equals(PackageFor.For4399))
		{
			// adsFor has to be set before show() because VideoSuceessFor4399 reads it to choose
			// the reward.
			this.adsFor = AdsFor.Goods;
			if (this.adUnionVideo == null)
			{
				this.adUnionVideo = new AdUnionVideo("YOUR_VIDEO_SPOT_ID");
			}
			this.adUnionVideo.show();
		}
		else
		{
			this.ShowYomobVideoGetGoods();
		}
	}

	public void ShowYomobVideoGetGoods()
	{
		// ShowAd is called only when CouldShowAd reports an ad for this scene; otherwise the
		// player gets the retry message right away.
		if (TGSDK.CouldShowAd("YOUR_GOODS_SCENE_ID"))
		{
			TGSDK.ShowAd("YOUR_GOODS_SCENE_ID");
		}
		else
		{
			MessageManager.Instance.ShowMessageImmediate("播放广告失败,请稍后重试,或者重新进入游戏", MessageColor.Red);
		}
	}

	public void ShowYomobVideoRecoverActionPoint()
	{
		if (TGSDK.CouldShowAd("YOUR_ACTION_POINT_SCENE_ID"))
		{
			TGSDK.ShowAd("YOUR_ACTION_POINT_SCENE_ID");
		}
		else
		{
			MessageManager.Instance.ShowMessageImmediate("播放广告失败,请稍后重试,或者重新进入游戏", MessageColor.Red);
		}
	}

	/// <summary>
	/// Runs on every SchoolYearBegginEvent and puts the counter back to 3.
	/// </summary>
	public void ResetAdsTime()
	{
		this.AdsHasShow = 3;
	}

	/// <summary>
	/// Initialises the AdUnion SDK, then builds the video object one second later through Invoke by
	/// method name.
	/// </summary>
	public void InitAdsSdk()
	{
		this.adUnionContext = AdUnionContext.GetInstance();
		AdUnionSDK.Init(GameManager.APP_ID, new OnAuInitListenerProxy());
		base.Invoke("InitVideo", 1f);
	}

	/// <summary>
	/// Creates a new AdUnionVideo each time and replaces any earlier one.
	/// </summary>
	public void InitVideo()
	{
		this.adUnionVideo = new AdUnionVideo("YOUR_VIDEO_SPOT_ID");
	}

	public void ShowVideo()
	{
		if (this.packageFor.Equals(PackageFor.For4399))
		{
			if (this.adUnionVideo == null)
			{
				this.adUnionVideo = new AdUnionVideo("YOUR_VIDEO_SPOT_ID");
			}
			this.adsFor = AdsFor.ActionPoint;
			this.adUnionVideo.show();
		}
		else
		{
			this.ShowYomobVideoRecoverActionPoint();
		}
	}

	/// <summary>
	/// Decrements once per granted action-point reward; nothing here stops it from going below
	/// zero.
	/// </summary>
	public void VideoComplete()
	{
		this.AdsHasShow--;
	}

	/// <summary>
	/// Applies one effect string of the form key, full-width colon, value; for example "智商：5"
	/// splits into ["智商", "5"] and calls GainWisdom(5).
	/// </summary>
	public void DoEffect(string Effect)
	{
		// If the separator is missing, Split returns a one-element array and every case that reads
		// array[1] throws IndexOutOfRangeException; int.Parse also throws on a non-integer value.
		string[] array = Regex.Split(Effect, "：");
		switch (array[0])
		{
		case "排位胜率":
			InteractiveManager.Instance.WinRateIncreaseAndNoDisplay(int.Parse(array[1]));
			break;
		case "心情每天":
			Player.Instance.playerPropertise.HappinessGainEveryday += int.Parse(array[1]);
			break;
		case "魅力":
			Player.Instance.playerPropertise.GainCharm(int.Parse(array[1]));
			break;
		case "智商":
			Player.Instance.playerPropertise.GainWisdom(int.Parse(array[1]));
			break;
		case "想象力":
			Player.Instance.playerPropertise.GainImaginary(int.Parse(array[1]));
			break;
		case "记忆力":
			Player.Instance.playerPropertise.GainMenmery(int.Parse(array[1]));
			break;
		case "减少场景切换行动力消耗":
			// This key alone takes a float value and sets a factor rather than adding to one.
			PlaceManager.Instance.Set行动力减少系数(float.Parse(array[1]));
			break;
		case "健康每天":
			Player.Instance.playerPropertise.HealthGainEveryday += int.Parse(array[1]);
			break;
		case "找到好书概率":
			Debug.Log("还没做");
			break;
		case "打工收益":
			Player.Instance.PartTimeJobEffecien += int.Parse(array[1]);
			break;
		default:
			// Unknown keys only log an error and change no state.
			Debug.LogError("SomethingWrong");
			break;
		}
	}

	/// <summary>
	/// Advances CurrentSchoolYear by one while its integer value is below 8, for example 3 becomes
	/// 4; at 8 or above the game ends instead.
	/// </summary>
	public void NextSchoolYear()
	{
		int year = (int)this.CurrentSchoolYear;
		Debug.Log("currentSchoolYear" + year);
		if (year < 8)
		{
			this.CurrentSchoolYear = (SchoolYear)(year + 1);
			Timer.Instance.SchoolYearBeggin();
			InteractiveManager.Instance.NewYearBeggin();
			// The order matters here: the timer and the interactive manager reset for the new year
			// before the event handlers and SubjectManager.NextSemester run.
			this.SchoolYearBegginEvent();
			SubjectManager.Instance.NextSemester();
		}
		else
		{
			this.GameEnd();
		}
	}

	/// <summary>
	/// Clears the save flag so the next launch starts a new game, checks achievements, then plays
	/// the cover's game-over sequence.
	/// </summary>
	public void GameEnd()
	{
		this.gameCover.gameObject.SetActive(true);
		PlayerPrefs.SetInt("有存档", 0);
		AchivementSystem.Instance.AchivementCheck();
		base.StartCoroutine(this.gameCover.GameOver());
	}

	/// <summary>
	/// Same as GameEnd except that it skips the achievement check.
	/// </summary>
	public void GameLose()
	{
		this.gameCover.gameObject.SetActive(true);
		PlayerPrefs.SetInt("有存档", 0);
		base.StartCoroutine(this.gameCover.GameOver());
	}

	/// <summary>
	/// Fetches the Android activity through UnityPlayer.currentActivity once, then returns the
	/// cached object.
	/// </summary>
	public AndroidJavaObject GetCurrentActivity()
	{
		if (this.currentActivity == null)
		{
			this.currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		}
		return this.currentActivity;
	}

	/// <summary>
	/// Sets jc and jo, so it must run before Test2 to Test5 or those calls hit null fields.
	/// </summary>
	public void Test1()
	{
		Debug.Log("somethingHapen");
		this.jc = new AndroidJavaClass("cn.m4399.game.MainActivity");
		this.jo = this.jc.CallStatic<AndroidJavaObject>("GetInstance");
		this.jo.Call("initSDK", this.GetCurrentActivity());
	}

	/// <summary>
	/// Calls ShowBuyBox on the calling thread, whereas Test4 queues the same call on the Android UI
	/// thread.
	/// </summary>
	public void Test2()
	{
		this.jo.Call("ShowBuyBox", new object[]
		{
			this.GetCurrentActivity()
		});
	}

	public void Test3()
	{
		MessageManager.Instance.ShowMessageImmediate("showSDKVersion" + this.jo.Call<string>("showSDKVersion"), MessageColor.Red);
	}

	public void Test4()
	{
		AdUnionContext.GetInstance().RunOnUIThread(delegate()
		{
			this.jo.Call("ShowBuyBox", new object[]
			{
				this.GetCurrentActivity()
			});
		});
	}

	public void Test5()
	{
		MessageManager.Instance.ShowMessageImmediate(this.jc.CallStatic<string>("StaticTest"), MessageColor.Red);
	}

	public void ReturnToMain()
	{
		base.StartCoroutine(this.DoReturnToMain());
	}

	/// <summary>
	/// Waits for the 0.3-second cover fade-in to finish before starting the cover's Load coroutine.
	/// </summary>
	private IEnumerator DoReturnToMain()
	{
		this.gameCover.Invisibla();
		yield return base.StartCoroutine(this.gameCover.GetComponent<UIAnimation>().FadeIn(0.3f));
		base.StartCoroutine(this.gameCover.Load());
	}

	/// <summary>
	/// A flag of 0 starts a new game and 1 loads the save; any other value does neither. A missing
	/// flag is first written as 0.
	/// </summary>
	public void GameBeggin()
	{
		if (PlayerPrefs.HasKey("有存档"))
		{
			int saveFlag = PlayerPrefs.GetInt("有存档");
			if (saveFlag == 0)
			{
				base.StartCoroutine(this.DoGameBeggin());
			}
			else if (saveFlag == 1)
			{
				this.LoadAllDate();
			}
		}
		else
		{
			PlayerPrefs.SetInt("有存档", 0);
			base.StartCoroutine(this.DoGameBeggin());
		}
	}

	private IEnumerator DoGameBeggin()
	{
		this.gameCover.gameObject.SetActive(true);
		Player.Instance.初始化();
		CharacterManager.Instance.初始化();
		SubjectManager.Instance.初始化();
		InteractiveManager.Instance.初始化();
		AchivementSystem.Instance.初始化();
		// New games start with one action point.
		Timer.Instance.SetActionPointAtBegginning(1);
		GlobalMemery.GameBeggin();
		// Checked for null because the event may have no subscribers if this runs before Start has
		// added any.
		if (this.SchoolYearBegginEvent != null)
		{
			this.SchoolYearBegginEvent();
		}
		// The opening line is spoken only after the cover's start sequence finishes.
		yield return base.StartCoroutine(this.gameCover.GameBeggin());
		DialogueManager.Instance.SayMyWord("今天是开学第一天，向往已久的大学生活真的开始了呢。总而言之，先用电脑选课吧。");
	}

	/// <summary>
	/// Each manager writes its own save; SaveDate here also sets the save flag to 1.
	/// </summary>
	public void SaveAllDate()
	{
		this.SaveDate();
		Player.Instance.SaveDate();
		CharacterManager.Instance.SaveDate();
		SubjectManager.Instance.SaveDate();
		InteractiveManager.Instance.SaveDate();
		AchivementSystem.Instance.SaveDate();
	}

	public void LoadAllDate()
	{
		this.gameCover.gameObject.SetActive(true);
		GlobalMemery.GameBeggin();
		base.StartCoroutine(this.gameCover.GetComponent<UIAnimation>().FadeOut(0.5f));
		// GameManager's own state, including year, day and action points, is restored before the
		// other managers load.
		this.LoadGame();
		Player.Instance.LoadGame();
		CharacterManager.Instance.LoadGame();
		SubjectManager.Instance.LoadGame();
		InteractiveManager.Instance.LoadGame();
		// Max action points are recomputed only after the managers they may depend on have loaded.
		Timer.Instance.DeterminMaxActionPoint();
		AchivementSystem.Instance.LoadGame();
		this.myTable.SetMyTablePanel();
		InteractiveManager.Instance.CheckGift();
		// These run through Invoke with 0.1 and 0.2 second delays, so the place-event check
		// happens after loading and before the return greeting.
		base.Invoke("CheckAllPlaveEvent", 0.1f);
		base.Invoke("SayReturnGame", 0.2f);
	}

	private void CheckAllPlaveEvent()
	{
		EventManager.Instance.CheckAllPlaceEvent();
	}

	private void SayReturnGame()
	{
		DialogueManager.Instance.SayMyWord("好像做了一个梦，梦见自己是游戏里的人。。。；真奇怪。");
	}

	/// <summary>
	/// Copies the health buffs, school year, day, action points, ads counter and action-point
	/// factor into a GameManagerSaver and writes it as JSON.
	/// </summary>
	public void SaveDate()
	{
		GameManagerSaver gameManagerSaver = new GameManagerSaver();
		gameManagerSaver.BuffList = new List<Buff>();
		// Each buff name and remaining count becomes one Buff entry, because a List serializes
		// through JsonUtility while a dictionary does not.
		foreach (KeyValuePair<string, int> keyValuePair in GlobalMemery.HealthBuffDic)
		{
			Buff buff = new Buff
			{
				BuffName = keyValuePair.Key,
				BuffRemain = keyValuePair.Value
			};
			gameManagerSaver.BuffList.Add(buff);
		}
		gameManagerSaver.CurrentYear = this.CurrentSchoolYear;
		gameManagerSaver.Day = Timer.Instance.GetDay;
		gameManagerSaver.ActionPoint = Timer.Instance.GetActionPoint;
		gameManagerSaver.AdsHasShow = this.AdsHasShow;
		gameManagerSaver.行动力减少系数 = PlaceManager.Instance.行动力减少系数;
		File.WriteAllText(Application.persistentDataPath + "/gamesave.save", JsonUtility.ToJson(gameManagerSaver));
		// The flag is set only after WriteAllText returns, so a write that throws leaves the
		// previous flag in place.
		PlayerPrefs.SetInt("有存档", 1);
	}

	public void LoadGame()
	{
		// Without the save file nothing is restored and the current values stay.
		if (File.Exists(Application.persistentDataPath + "/gamesave.save"))
		{
			GameManagerSaver gameManagerSaver = JsonUtility.FromJson<GameManagerSaver>(File.ReadAllText(Application.persistentDataPath + "/gamesave.save"));
			foreach (Buff buff in gameManagerSaver.BuffList)
			{
				// Saved buffs are added on top of whatever HealthBuffDic already holds.
				GlobalMemery.HealthBuffDic.Add(buff.BuffName, buff.BuffRemain);
			}
			this.CurrentSchoolYear = gameManagerSaver.CurrentYear;
			Timer.Instance.SetDay = gameManagerSaver.Day;
			Timer.Instance.SetActionPoint = gameManagerSaver.ActionPoint;
			this.AdsHasShow = gameManagerSaver.AdsHasShow;
			PlaceManager.Instance.行动力减少系数 = gameManagerSaver.行动力减少系数;
		}
	}

	public void ShowDebugMessage(string str)
	{
	}

	/// <summary>
	/// Set by the first Awake; other classes reach this manager through it.
	/// </summary>
	public static GameManager Instance;

	public const SchoolYear LastYear = SchoolYear.第四学年;

	public SchoolYear CurrentSchoolYear;

	public PackageFor packageFor;

	private static string APP_ID = "YOUR_ADUNION_APP_ID";

	private static string BANNER_POS_ID = "1";

	private static string SPLASH_POS_ID = "2";

	private static string INTERSTITIAL_POS_ID = "3";

	public const int SemesterDayLong = 10;

	public SchoolYear LastSchoolYear;

	public MyTablePanel myTable;

	public GameObject LabelFor4399;

	public GameCover gameCover;

	/// <summary>
	/// Ad counter reset by ResetAdsTime, decremented by VideoComplete, and saved and restored with
	/// the game.
	/// </summary>
	[HideInInspector]
	public int AdsHasShow;

	/// <summary>
	/// Records which reward the pending For4399 video should grant.
	/// </summary>
	private AdsFor adsFor;

	private AdUnionContext adUnionContext;

	private AdUnionInterstitial adUnionInterstitial;

	private AdUnionVideo adUnionVideo;

	/// <summary>
	/// jc and jo are assigned only in Test1.
	/// </summary>
	private AndroidJavaClass jc;

	private AndroidJavaObject jo;

	private AndroidJavaObject currentActivity;

	public delegate void SchoolYearBeggin();
}
