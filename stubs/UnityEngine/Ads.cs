// Stand-in for the two ad SDKs: the 4399 AdUnion SDK (namespace AdUnion) and the Yomob TGSDK (namespace Together).
// Ads are printed as `ad: ...`; a shown ad always finishes and reports success the way each SDK does.
using System;
using UnityEngine;

namespace AdUnion
{
    public class OnAuInitListenerProxy { }

    public class AdUnionContext
    {
        static readonly AdUnionContext instance = new AdUnionContext();
        public static AdUnionContext GetInstance() { return instance; }
        public void RunOnUIThread(AndroidJavaRunnable runnable) { runnable?.Invoke(); }
    }

    public class AdUnionSDK
    {
        public static void Init(string appId, OnAuInitListenerProxy listener) { Engine.Print("ad: AdUnion init " + appId); }
    }

    public class AdUnionVideo
    {
        readonly string posId;
        public AdUnionVideo(string posId) { this.posId = posId; }
        public void show()
        {
            Engine.Print("ad: AdUnion video " + posId);
            GameObject manager = GameObject.Find("GameManager");
            if (manager != null) manager.SendMessage("VideoSuceessFor4399");
        }
    }

    public class AdUnionInterstitial { }
}

namespace Together
{
    public class TGSDK
    {
        static bool loaded;

        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> AwardVideoLoadedCallback;
        public static Action<string> InterstitialLoadedCallback;
        public static Action<string> InterstitialVideoLoadedCallback;
        public static Action<string, string> AdShowSuccessCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string> AdClickCallback;
        public static Action<string, string, bool> AdCloseCallback;

        internal static void Reset()
        {
            loaded = false;
            PreloadAdSuccessCallback = PreloadAdFailedCallback = AwardVideoLoadedCallback = null;
            InterstitialLoadedCallback = InterstitialVideoLoadedCallback = null;
            AdShowSuccessCallback = AdClickCallback = null;
            AdShowFailedCallback = null;
            AdCloseCallback = null;
        }

        public static void Initialize(string appid, string channelid) { Engine.Print("ad: TGSDK init"); }

        public static void PreloadAd()
        {
            loaded = true;
            PreloadAdSuccessCallback?.Invoke("preload");
        }

        public static bool CouldShowAd(string scene) { return loaded; }

        public static void ShowAd(string scene)
        {
            Engine.Print("ad: TGSDK show " + scene);
            AdShowSuccessCallback?.Invoke(scene, "");
            AdCloseCallback?.Invoke(scene, "", true);
        }
    }
}
