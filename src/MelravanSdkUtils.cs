/*
 * Wraps the game SDK in one scene component. Inspector fields hold IDs and feature switches, Awake
 * copies the Android values into static properties, and Init registers feature managers and then
 * builds the SDK configuration. The managers sit in a dictionary keyed by SDKModule, and the
 * public static methods find them through GetModule. When a manager is not registered, these
 * methods do nothing or return a default. SDK callbacks that fill the static IDs or raise the
 * static events are mostly re-posted to the main thread through UnityDispatcher. Awake has to run
 * before Init, and each instance initialises only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using ByteDance.Union;
using Melravan.SDK;

public class MelravanSdkUtils : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. GetModule, ShowLog and both Initialize overloads
    /// check it for null, so calls made before Awake or after destruction fall back to defaults.
    /// </summary>
    private static MelravanSdkUtils _instance;

    // Header
    public string AppId_Android = "";
    public string AppId_IOS = "";
    public string CompanyName = "";
    public string CompanyAddress = "";
    /// <summary>
    /// Both privacy times have to be text made of three integers separated by hyphens, because
    /// GetPrivacyTime parses them that way. Any other text throws inside LGSdkInit.
    /// </summary>
    public string PrivacyTime_UpdateDate = "";
    public string PrivacyTime_ValidDate = "";

    // Android
    public string AppName_Android = "";
    public string AppName_IOS = "";
    public string AppChannel_Android = "";
    public string AppChannel_IOS = "";

    /// <summary>
    /// LGSdkInit passes these to the one-key login config in pairs, each Android id together with
    /// its matching secret.
    /// </summary>
    public String CMCC_AppId_Android = "";
    public String CMCC_AppSecret_Android = "";
    public String CMCC_AppId_IOS = "";
    public String CMCC_AppSecret_IOS = "";
    public String CUCC_AppId_Android = "";
    public String CUCC_AppSecret_Android = "";
    public String CUCC_AppId_IOS = "";
    public String CUCC_AppSecret_IOS = "";
    public String CTCC_AppId_Android = "";
    public String CTCC_AppSecret_Android = "";
    public String CTCC_AppSecret_IOS = "";
    public String CTCC_AppId_IOS = "";

    public string DeepId_Android = "";
    public string DeepId_IOS = "";
    public string Deep_Android_UrlSchemes = "";
    public string Deep_IOS_UrlSchemes = "";

    // AdsGroupId
    public string RewardGroupId_Android = "";
    public string RewardGroupId_IOS = "";
    public string FullScreenGroupId_Android = "";
    public string FullScreenGroupId_IOS = "";
    public string SplashAdGroupId_Android = "";
    public string SplashAdGroupId_IOS = "";

    public string Douyin_IOS_UrlSchemes = "";
    public string Toutiao_IOS_UrlSchemes = "";
    /// <summary>
    /// AutoInitSdk makes Start call Init. LogPrint backs ShowLog, which gates Log.
    /// LoginMode_Android is cast as a raw integer to LightGameConfig.LoginMode in LGSdkInit.
    /// </summary>
    public bool IAP_Enable = true;
    public bool LogPrint = true;
    public bool AutoInitSdk = true;
    public int LoginMode_Android = 1;
    public int LoginMode_IOS = 1;

    //MAX
    public string Adn_Applovin;

    //admob
    public bool Adn_Admob;
    public string Adn_AdmobId_Android;
    public string Adn_AdmobId_IOS;

    //baidu
    public bool Adn_BaiduMobAdSDK;

    //广点通
    public bool Adn_GDTMobSDK;

    //快手
    public bool Adn_KSAdSDK;

    //米陀
    public bool Adn_MintegralAdSDK;

    //sigmob
    public bool Adn_SigmobAd;

    //UnityAds
    public bool Adn_UnityAds;

    public bool SdkDebug;//测试服标识

    //push Android
    public bool Push_Android;

    //push iOS
    public bool Push_IOS;

    //pushkey huawei
    public string Push_Android_Huawei_AppId;
    public string Push_Android_Huawei_AppKey;

    //pushkey umeng
    public string Push_Android_Umeng_AppKey;
    public string Push_Android_Umeng_MessageSecret;

    //pushkey xiaomi
    public string Push_Android_Xiaomi_AppId;
    public string Push_Android_Xiaomi_AppKey;

    //pushkey meizu
    public string Push_Android_Meizu_AppId;
    public string Push_Android_Meizu_AppKey;

    //pushkey oppo
    public string Push_Android_Oppo_AppKey;
    public string Push_Android_Oppo_AppSecret;

    //pushkey vivo
    public string Push_Android_Vivo_AppId;
    public string Push_Android_Vivo_AppKey;

    //ios性能监控接入
    public bool APMInsight_IOS;

    //android性能监控接入
    public bool APMInsight_Android;

    //ios是否接入开屏广告
    public bool Ads_Splash;

    //ios是否接入激励视频
    public bool Ads_RewardVideo;

    //ios是否接入插屏
    public bool Ads_FullScreen;

    //ios是否接入登陆
    public bool Account_Login;

    public string Android_OE_Login_PlatformId;
    public string LoginFBId_OE_Android; //移动APPID
    public string LoginFBId_OE_IOS;     //移动APPID
    public string LoginFB_AppKey_OE_IOS; //应用 API Key
    public string LoginFB_AppSecret_OE_IOS; //应用 API Secret
    public string Login_Apple_AppId_OE_IOS; //应用 API Secret
    public string Login_Apple_AppKey_OE_IOS; //应用 API Secret
    public string Android_OE_IAP_SecretKey;

    /// <summary>
    /// LGSdkInit inverts this into ShowDefaultLogo. Account_Login, the Ads_ switches above and
    /// Account_RealName below decide which managers Init registers. AdsFloatBall is passed to
    /// EnableFloatBall.
    /// </summary>
    public bool HideLoginLogo;

    //是否接入实名
    public bool Account_RealName;

    //是否需要显示浮标
    public bool AdsFloatBall;

    /////////// 输出日志
    protected void Log(string format, params object[] args)
    {
        // Returns early when there is no instance or when LogPrint is off, because ShowLog checks
        // both.
        if (!ShowLog)
        {
            return;
        }
        // The caller's format string goes in as an argument, so its placeholders survive.
        // Log("Init {0}", 5) builds "<color=#FF33FF>Init {0}</color>", and LogFormat then prints
        // Init 5 in that colour.
        UnityEngine.Debug.LogFormat(String.Format("<color={0}>{1}</color>", "#FF33FF", format), args);
    }

    /////////////// 事件
    public static event Action OnSdkInitFinished;
    /// <summary>
    /// Once set it stays true, so code that subscribes after the event has fired can check this
    /// property instead.
    /// </summary>
    public static bool IsSdkInitFinished { get; private set; }

    public static event Action<string> OnSdkPush;

    public static event Action<int, int> OnSdkAntiAddiction;

    /// <summary>
    /// Runs when the SDK reports success. It calls OnInit on every registered module first, then
    /// sets IsSdkInitFinished, then raises OnSdkInitFinished, so listeners find the modules already
    /// initialised.
    /// </summary>
    public void OnSdkInitFinish(string toUnityParam = "")
    {
        UnityEngine.Debug.LogFormat("<color=orange>MelravanSdk Init Successed deviceID = {0}, installID = {1} ssID = {2}, userUniqueID = {3}</color>", Did, Iid, SsID, UserUniqueID);
        foreach (var pair in modules)
        {
            pair.Value.OnInit();
        }
        IsSdkInitFinished = true;
        if (OnSdkInitFinished != null)
        {
            OnSdkInitFinished();
        }
    }

    /// <summary>
    /// Receives the SDK's init result. The Android path reads the IDs itself, and the iOS path
    /// receives them as arguments. Both paths end in Instance.OnSdkInitFinish.
    /// </summary>
    private class SdkInitCallback : ILGSdkInitCallback
    {
        public void OnInitSuccess()
        {
            // Reading the IDs and notifying modules happens on the main thread through
            // UnityDispatcher, not on the thread that made the callback.
            UnityDispatcher.PostTask(() =>
            {
                Did = LGLogManager.GetDid();
                Iid = LGLogManager.GetIid();
                SsID = LGLogManager.GetSsid();
                // On this path the unique user ID is the device ID.
                UserUniqueID = Did;
                Instance.OnSdkInitFinish("");
            });
        }

        /// <summary>
        /// Assigns the IDs and finishes init directly on the calling thread, without going through
        /// UnityDispatcher.
        /// </summary>
        public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID)
        {
            Did = deviceID;
            Iid = installID;
            SsID = ssID;
            UserUniqueID = userUniqueID;
            Instance.OnSdkInitFinish("");
        }
    }

    private class LGIDFARequireCallback : ILGIDFARequireCallback
    {
        public Action<bool> callback;
        public LGIDFARequireCallback(Action<bool> callback)
        {
            this.callback = callback;
        }
        public void OnResult(bool hasAuthorized)
        {
            if (callback != null)
            {
                callback(hasAuthorized);
            }
        }
    }

    /// <summary>
    /// Logs whether the SDK asked to exit the app, then raises OnSdkAntiAddiction with (Errno,
    /// CanPlayTime). Both steps run on the main thread.
    /// </summary>
    private class LGAntiAddiGlobalCallback : ILGAntiAddictionGlobalCallback
    {
        public void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result)
        {
            UnityDispatcher.PostTask(() =>
            {
                ByteDance.Union.Log.D("是否关闭应用："+result.ExitApp+ "-- errno : " + result.Errno + "-- errorMsg : " + result.ErrMsg);
                if (MelravanSdkUtils.OnSdkAntiAddiction != null)
                {
                    MelravanSdkUtils.OnSdkAntiAddiction(result.Errno, result.CanPlayTime);
                }
            });
        }
    }

    /// <summary>
    /// When the user accepts the privacy policy, hands the SDK the names of five Android
    /// permissions.
    /// </summary>
    private class LGPrivacyPolicyCallback : ILGPrivacyPolicyCallback
    {
        public string[] onUserAgree()
        {
            return new String[] { "android.permission.READ_PHONE_STATE", "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.READ_EXTERNAL_STORAGE", "android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION" };
        }
    }

    /// <summary>
    /// Splits on '-' and parses three integers in order, so "1-2-3" gives PrivacyTime(1, 2, 3).
    /// Fewer than three parts throws IndexOutOfRangeException, and a non-numeric part throws
    /// FormatException. Extra parts are ignored.
    /// </summary>
    PrivacyTime GetPrivacyTime(string time)
    {
        string[] dates = time.Split('-');
        return new PrivacyTime(Int32.Parse(dates[0]), Int32.Parse(dates[1]), Int32.Parse(dates[2]));
    }


    /// <summary>
    /// Logs the click details, then asks the push service to start the app's launch activity.
    /// Unlike the arrival handler, this runs on whichever thread raises the event.
    /// </summary>
    private void NotificationClickCallback(NotifyClickCallbackEntity obj)
    {
        ByteDance.Union.Log.D("LG_Push-onNotificationClick : from = " + obj.from + "--title = " + obj.title + "--text = " + obj.text + "--imgUrl = " + obj.imgUrl + "--uri = " + obj.openUrl + " --msgId = " + obj.msgId);
        LightGameSdkHelper.LightGameSDK.GetPushService().Android_StartLaunchActivity();
    }

    void PushMessageArriveCallback(PushArriveCallbackEntity obj)
    {
        // Switches to the main thread before logging. Subscribers to OnSdkPush receive the
        // formatted log line, not the entity itself.
        UnityDispatcher.PostTask(() =>
        {
            var log = "LG_Push-PushMessageArriveCallback : from = " + obj.from + "--title = " + obj.title + "--text = " + obj.text + "--imgUrl = " + obj.imgUrl + "--openUrl = " + obj.openUrl + "--msgId = " + obj.msgId;
            ByteDance.Union.Log.D(log);
            if (OnSdkPush != null)
            {
                OnSdkPush(log);
            }
        });
    }

    /// <summary>
    /// 初始化LGSDK
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="appName"></param>
    /// <param name="appChannel"></param>
    private void LGSdkInit(string appID, string appName, string appChannel, int loginMode)
    {
        // Builds the SDK config from inspector fields: the privacy times are parsed here, the
        // one-key login settings use the Android id and secret pairs, and the logo is shown unless
        // HideLoginLogo is set. After that it registers the global anti-addiction, real-name,
        // privacy and init callbacks.
        Debug.Log("---------------LGSdkInit---------------");
        LightGameSDK.Init(new LightGameConfig.Builder()
        .AppID(appID) //修改为在DP平台申请的appId 正式服使用 
        .AppName(appName)
        .AppCompanyName(CompanyName)
        .AppPrivacyTime(GetPrivacyTime(PrivacyTime_UpdateDate), GetPrivacyTime(PrivacyTime_ValidDate))
        .AppCompanyRegisterAddress(CompanyAddress)
        .Channel(appChannel)
        .Debug(SdkDebug)//测试服使用
        .LoginMode((LightGameConfig.LoginMode)loginMode)
        .OneKeyLogin(new LGOneKeyLoginConfig()
        .setCMSetting(CMCC_AppId_Android, CMCC_AppSecret_Android)
        .setCUSetting(CUCC_AppId_Android, CUCC_AppSecret_Android)
        .setCTSetting(CTCC_AppId_Android, CTCC_AppSecret_Android)
        )
        .EnableFloatBall(AdsFloatBall)
        .ShowDefaultLogo(!HideLoginLogo)
        .RequestNickSystem(false)
        .Build());

        //防沉迷回调
        LightGameSdkHelper.LightGameSDK.SetAntiAddictionGlobalCallback(new LGAntiAddiGlobalCallback());
        //实名认证回调
        LightGameSdkHelper.LightGameSDK.SetGlobalRealNameAuthCallback((isRealNameValid, isAdult) =>
        {
        }, (code, message) =>
        {
        });
        //用户隐私回调
        LightGameSdkHelper.LightGameSDK.SetPrivacyPolicyCallback(new LGPrivacyPolicyCallback());
        //SDK 是否初始化完成的回调
        LightGameSdkHelper.LightGameSDK.AddSdkInitCallback(new SdkInitCallback());

        //Android需要设置下列回调
        LightGameSdkHelper.LightGameSDK.GetPushService().Android_EnableRedBadgeWithDefaultStrategy(false);

        // Both static push handlers are attached before InitAndroidCallbackFinish is called, so
        // they are already in place when the push service is told setup is done. OnDestroy removes
        // these same handlers.
        AbsPushService.Android_Notification_Click_Callback += NotificationClickCallback;
        AbsPushService.Android_Push_Message_Arrive_Callback += PushMessageArriveCallback;
        LightGameSdkHelper.LightGameSDK.GetPushService().InitAndroidCallbackFinish();


        // Android性能监控
        if (APMInsight_Android)
        {
            ApmAgent.Init();
        }
    }

    /// <summary>
    /// Runs before Start, so Start's Init and other scripts find the singleton and the static IDs
    /// already filled in. Each new instance overwrites _instance.
    /// </summary>
    void Awake()
    {
        _instance = this;
        InitIds();
        // DontDestroyOnLoad works on root objects. When this component is nested, its parent is
        // passed instead, which keeps the whole hierarchy across scene loads.
        Transform parent = gameObject.transform.parent;
        if (parent != null)
        {
            DontDestroyOnLoad(parent);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
        ///初始化线程池
        UnitThreadUtil.QueueOnMainThread(() =>
        {
           
        }, 0f);

        UnityDispatcher.PostTask(() =>
        {
            //一定要用这个帮助类方法 否则可能会AndroidJavaObject线程报错
        });
    }

    /// <summary>
    /// Copies the _Android inspector values into the static properties that Init and the ad code
    /// read.
    /// </summary>
    private void InitIds()
    {
        AppId = AppId_Android;
        AppName = AppName_Android;
        DeepId = DeepId_Android;
        Channel = AppChannel_Android;
        RewardVideoId = RewardGroupId_Android;
        InterstitialId = FullScreenGroupId_Android;
        SplashAdId = SplashAdGroupId_Android;
        
        LoginMode = LoginMode_Android;
        OS = GetOS();
    }

    /// <summary>
    /// Awake has already filled the static IDs, so Init uses the inspector values here. With
    /// AutoInitSdk off, one of the Initialize overloads has to be called instead.
    /// </summary>
    void Start()
    {
        if (AutoInitSdk)
        {
            Init();
        }
    }

    /// <summary>
    /// Lets every module release its resources, then empties the dictionary and unsubscribes the
    /// static push handlers so the static events no longer point at this instance. Clearing
    /// _instance afterwards makes the static API return defaults.
    /// </summary>
    void OnDestroy()
    {
        foreach (var module in modules.Values)
        {
            module.OnDestroy();
        }
        modules.Clear();
        AbsPushService.Android_Notification_Click_Callback -= NotificationClickCallback;
        AbsPushService.Android_Push_Message_Arrive_Callback -= PushMessageArriveCallback;

        _instance = null;
    }

    /// <summary>
    /// Tracked per instance. It is set before LGSdkInit runs, so any later Init or Initialize call
    /// returns early, even when given different arguments.
    /// </summary>
    public bool IsInitialized { get; private set; }

    // 内部初始化
    void Init(string appId, string appName, string appChannel, int loginMode)
    {
        // Without this guard, a second call would reach modules.Add with a key already present,
        // and Dictionary.Add throws ArgumentException for that.
        if (IsInitialized)
        {
            return;
        }

        Log("MelravanSdk初始化 AppId = {0}, AppName = {1}, AppChannel = {2}, LoginMode = {3}", appId, appName, appChannel, loginMode);

        // Managers are registered before LGSdkInit, so OnSdkInitFinish finds them when it calls
        // OnInit on each one. Only these five keys are ever added, so lookups for IAP or
        // ScreenRecord return null.
        if (Account_Login)
        {
            modules.Add(SDKModule.Login, new AccountManager("Account"));
        }

        if (Account_RealName)
        {
            modules.Add(SDKModule.RealName, new RealNameManager());
        }

        if (Ads_Splash)
        {
            modules.Add(SDKModule.SplashAD, new SplashAdManager("SplashAD"));
        }

        if (Ads_RewardVideo)
        {
            modules.Add(SDKModule.RewardVideo, new RewardVideoAdManager("RewardVideo"));
        }

        if (Ads_FullScreen)
        {
            modules.Add(SDKModule.FullScreenAd, new FullScreenAdManager("FullScreenAd"));
        }

        IsInitialized = true;

        LGSdkInit(appId,appName, appChannel, loginMode);
    }

    string GetOS()
    {
        var deviceInfo = SystemInfo.deviceModel.ToLower().Trim();
        string os = "android";
        if (deviceInfo.StartsWith("ipad"))
        {
            os += "-pad";
        }
        return os;
    }

    /// <summary>
    /// Uses the static values set by InitIds, so it depends on Awake having run first.
    /// </summary>
    void Init()
    {
        Init(AppId, AppName, Channel, LoginMode);
    }

    private enum ScreenType
    {
        V, H
    }

    /// <summary>
    /// Keys of the modules dictionary. Each key maps to at most one manager.
    /// </summary>
    private enum SDKModule
    {
        RewardVideo, // 激励视频
        FullScreenAd, // 插屏
        SplashAD, // 开屏广告
        Login, // 账户模块
        IAP, // 内购
        RealName, // 实名
        ScreenRecord // 录屏
    }

    /// <summary>
    /// Filled by Init, walked by OnSdkInitFinish and OnDestroy, and read through GetModule.
    /// </summary>
    private Dictionary<SDKModule, IMelravanSDKListener> modules = new Dictionary<SDKModule, IMelravanSDKListener>();

    /// <summary>
    /// Casts whatever is registered under the key. A registered object of a different type throws
    /// InvalidCastException, while a missing module comes back as null.
    /// </summary>
    private static T GetModule<T>(SDKModule type)
    {
        return (T)GetModule(type);
    }

    /// <summary>
    /// Returns null both when there is no instance and when the key was never registered. Every
    /// static wrapper below treats that null as the feature being off.
    /// </summary>
    private static IMelravanSDKListener GetModule(SDKModule type)
    {
        if (_instance != null)
        {
            IMelravanSDKListener module;
            var ret = _instance.modules.TryGetValue(type, out module);
            if (!ret)
            {
                return null;
            }
            return module;
        }
        return null;
    }

    /// <summary>
    /// log开关 总开关
    /// </summary>
    public static bool ShowLog
    {
        get { return _instance != null && _instance.LogPrint; }
    }



    /// <summary>
    /// 外部使用初始化方法
    /// </summary>
    public static void Initialize()
    {
        // Does nothing when no instance exists yet, for example before Awake. The call is not kept
        // to run later.
        if (_instance != null)
        {
            _instance.Init();
        }
    }

    /// <summary>
    /// 通过计算的方式去初始化
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="appName"></param>
    /// <param name="appChannel"></param>
    /// <param name="loginMode"></param>
    public static void Initialize(string appId, string appName, string appChannel, int loginMode)
    {
        // Uses the arguments given here instead of the values set by InitIds. Modules and
        // callbacks are set up the same way, and the call is ignored if Init has already run.
        if (_instance != null)
        {
            _instance.Init(appId, appName, appChannel, loginMode);
        }
    }

    /// <summary>
    /// sdk单例
    /// </summary>
    public static MelravanSdkUtils Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// AppId through SplashAdId, plus LoginMode, are set by InitIds. Did, Iid, SsID and
    /// UserUniqueID are set by the init callback. OpenId has a public setter and is not assigned in
    /// this class.
    /// </summary>
    public static string AppId { get; private set; }
    public static string AppName { get; private set; }
    public static string DeepId { get; private set; }
    public static string Channel { get; private set; }
    public static string OpenId { get; set; }
    public static string Did { get; private set; }
    public static string Iid { get; private set; }
    public static string UserUniqueID { get; private set; }
    public static string SsID { get; private set; }
    public static string OS { get; private set; }
    public static string RewardVideoId { get; private set; }
    public static string InterstitialId { get; private set; }
    public static string SplashAdId { get; private set; }
    public static int LoginMode { get; private set; }

    /// <summary>
    /// False when the reward module is not registered; otherwise the module decides.
    /// </summary>
    public static bool IsRewardVideoAvailable()
    {
        var module = GetModule<AdsBase>(SDKModule.RewardVideo);
        if (module == null)
        {
            return false;
        }
        return module.IsAvailable();
    }

    /// <summary>
    /// The callback receives (isRewarded, isJumpLink). When the module is missing the callback
    /// never fires, so a caller waiting on it gets no answer.
    /// </summary>
    public static void ShowRewardVideo(Action<bool, bool> callback)
    {
        var module = GetModule<AdsBase>(SDKModule.RewardVideo);
        if (module != null)
        {
            // isRewarded, isJumpLink
            module.ShowAd(callback);
        }
    }

    public static bool IsSplashAdAvailable()
    {
        var module = GetModule<AdsBase>(SDKModule.SplashAD);
        if (module == null)
        {
            return false;
        }
        return module.IsAvailable();
    }

    /// <summary>
    /// Passes no callback, so callers get no notice when the ad finishes.
    /// </summary>
    public static void ShowSplashAd()
    {
        var module = GetModule<SplashAdManager>(SDKModule.SplashAD);
        if (module != null)
        {
            module.ShowAd(null);
        }
    }

    public static bool IsShowFullScreenAdAvailable()
    {
        var module = GetModule<AdsBase>(SDKModule.FullScreenAd);
        if (module == null)
        {
            return false;
        }
        return module.IsAvailable();
    }

    /// <summary>
    /// Turns the module's two-flag callback into a one-flag callback: only isJumpLink is passed on,
    /// and isRewarded is dropped. A null callback is checked inside the wrapper.
    /// </summary>
    public static void ShowFullScreenAd(Action<bool> callback)
    {
        var module = GetModule<FullScreenAdManager>(SDKModule.FullScreenAd);
        if (module != null)
        {
            module.ShowAd(delegate (bool isRewarded, bool isJumpLink)
            {
                if (callback != null)
                {
                    callback(isJumpLink);
                }
            });
        }
    }

    public static bool IsAccoutModuleAvailable()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
        {
            return false;
        }
        return module.IsAvailable();
    }

    /// <summary>
    /// 登陆按钮点击
    /// </summary>
    /// <param name="callback">回调，bool是否成功，object可选回调，可能会回callback isSucceed为true，而user属性为null的信息，表示进入游客模式</param>
    public static void AccountLogin(Action<bool, object> callback)
    {
        // Like the other account wrappers, this ignores the call when the Login module is not
        // registered, and the callback then never fires.
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
        {
            module.OnLogin(callback);
        }
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    /// <param name="callback">回调，bool是否成功，object可选回调，可能会回callback isSucceed为true，而user属性为null的信息，表示进入游客模式</param>
    public static void AccountSwitch(Action<bool, object> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
        {
            module.OnSwitchAccount(callback);
        }
    }

    public static void AccountBind(Action<bool, object> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
        {
            module.OnBindAccount(callback);
        }
    }

    /// <summary>
    /// A missing login module counts as visitor mode, so this returns true.
    /// </summary>
    public static bool IsVisitor()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
        {
            return true;
        }
        return module.IsVisitor();
    }

    /// <summary>
    /// Null when the login module is off; otherwise the module's current user.
    /// </summary>
    public static LGUser GetUser()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
        {
            return null;
        }
        return module.GetUser();
    }


    /// <summary>
    /// 实名认证界面
    /// </summary>
    /// <param name="callback">回调，bool是否成功，object暂时都返回null</param>
    public static void RealNameVerified(Action<bool, object> callback)
    {
        var module = GetModule<RealNameManager>(SDKModule.RealName);
        if (module != null)
        {
            module.OnRealNameVerified(callback);
        }
    }

    /// <summary>
    /// 查询用户还可以游戏的时间
    /// </summary>
    /// <param name="callback">回调，bool是否可以玩游戏，int当前早已登录的时间，int剩余的可游戏时间</param>
    public static void RealNameCheck(Action<bool, object, object> callback)
    {
        var module = GetModule<RealNameManager>(SDKModule.RealName);
        if (module != null)
        {
            module.OnRealNameCheck(callback);
        }
    }

    /// <summary>
    /// 打开用户反馈界面
    /// </summary>
    /// <param name="callback">回调， code为LGFeedbackReason中具体的code， isClose为客户端关闭则为true，服务端自动关闭时为false</param>
    public static void OpenUserFeedback(Action<int, bool> callback)
    {
        // Feedback is handled by the login module, so it does nothing when Account_Login is off.
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
        {
            module.OpenUserFeedback(callback);
        }
    }

    /// <summary>
    /// 验证兑换码是否有编
    /// </summary>
    /// <param name="redeemCode">兑换码</param>
    /// <param name="callback">回调，bool是否是有效，string简介</param>
    public static void InquireRedeemCode(string redeemCode, Action<bool, string> callback)
    {
        // Redeem codes also go through the login module, so with Account_Login off neither redeem
        // wrapper calls back.
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
        {
            module.InquireRedeemCode(redeemCode, callback);
        }
    }

    /// <summary>
    /// 消费兑换码
    /// </summary>
    /// <param name="redeemCode">兑换码</param>
    /// <param name="callback">回调，bool是否成功，string详情(失败时为原因)</param>
    public static void ConfirmRedeemCode(string redeemCode, Action<bool, string> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
        {
            module.ConfirmRedeemCode(redeemCode, callback);
        }
    }

    /// <summary>
    /// Empty or null event names are dropped. An empty or null payload is replaced with the empty
    /// JSON object "{}". This path does not check for an instance.
    /// </summary>
    public static void Report(string eventName, string paramJson = "")
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }

        LGLogManager.OnEventV3(eventName, string.IsNullOrEmpty(paramJson) ? "{}" : paramJson);
    }

    /// <summary>
    /// 获取AB实验的配置信息
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string GetAbConfig(string key, string defaultValue)
    {
        // Passes straight to the SDK without checking for an instance or an init state.
        return LGLogManager.GetAbConfig(key, defaultValue);
    }

    /// <summary>
    /// 申请IDFA
    /// </summary>
    /// <param name="callback">是否已申请 （不知道有什么用）</param>
    public static void RequireIDFA(Action<bool> callback)
    {
        if (callback != null)
        {
            callback(true);
        }
    }
}
