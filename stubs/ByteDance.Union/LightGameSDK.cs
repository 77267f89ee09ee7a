// Stand-in for the publisher's SDK (not the SDK): no network and no device. It answers at once from
// its own state, through the same static events and callbacks that the game subscribes to.
using System;
using System.Collections.Generic;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;

namespace ByteDance.Union
{
    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();
        void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID);
    }

    public interface ILGIDFARequireCallback { void OnResult(bool hasAuthorized); }
    public interface ILGAntiAddictionGlobalCallback { void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result); }
    public interface ILGPrivacyPolicyCallback { string[] onUserAgree(); }

    public class LGAntiAddictionGlobalResult
    {
        public bool ExitApp;
        public int Errno;
        public string ErrMsg;
        public int CanPlayTime;
    }

    public class PrivacyTime
    {
        public readonly int year, month, day;
        public PrivacyTime(int year, int month, int day) { this.year = year; this.month = month; this.day = day; }
        public override string ToString() => $"{year:D4}-{month:D2}-{day:D2}";
    }

    public class LGOneKeyLoginConfig
    {
        public readonly Dictionary<string, (string appId, string appSecret)> carriers = new Dictionary<string, (string, string)>();
        public LGOneKeyLoginConfig setCMSetting(string appId, string appSecret) { carriers["CM"] = (appId, appSecret); return this; }
        public LGOneKeyLoginConfig setCUSetting(string appId, string appSecret) { carriers["CU"] = (appId, appSecret); return this; }
        public LGOneKeyLoginConfig setCTSetting(string appId, string appSecret) { carriers["CT"] = (appId, appSecret); return this; }
    }

    public class LightGameConfig
    {
        public enum LoginMode { Normal = 1 }

        public string appID, appName, companyName, companyAddress, channel;
        public PrivacyTime privacyUpdate, privacyValid;
        public bool debug, floatBall, showDefaultLogo, requestNickSystem;
        public LoginMode loginMode;
        public LGOneKeyLoginConfig oneKeyLogin;

        public class Builder
        {
            readonly LightGameConfig config = new LightGameConfig();
            public Builder AppID(string appID) { config.appID = appID; return this; }
            public Builder AppName(string appName) { config.appName = appName; return this; }
            public Builder AppCompanyName(string name) { config.companyName = name; return this; }
            public Builder AppCompanyRegisterAddress(string address) { config.companyAddress = address; return this; }
            public Builder AppPrivacyTime(PrivacyTime update, PrivacyTime valid) { config.privacyUpdate = update; config.privacyValid = valid; return this; }
            public Builder Channel(string channel) { config.channel = channel; return this; }
            public Builder Debug(bool debug) { config.debug = debug; return this; }
            public Builder LoginMode(LoginMode mode) { config.loginMode = mode; return this; }
            public Builder OneKeyLogin(LGOneKeyLoginConfig oneKey) { config.oneKeyLogin = oneKey; return this; }
            public Builder EnableFloatBall(bool enable) { config.floatBall = enable; return this; }
            public Builder ShowDefaultLogo(bool show) { config.showDefaultLogo = show; return this; }
            public Builder RequestNickSystem(bool request) { config.requestNickSystem = request; return this; }
            public LightGameConfig Build() => config;
        }
    }

    /// <summary>The SDK's facade.</summary>
    public class LightGameSDK
    {
        static readonly List<ILGSdkInitCallback> initCallbacks = new List<ILGSdkInitCallback>();
        static ILGAntiAddictionGlobalCallback antiAddictionCallback;
        internal static Action<bool, bool> realNameSuccess;
        internal static Action<int, string> realNameFail;
        static readonly LGAbsAccountService account = new LGAbsAccountService();
        static readonly AbsPushService push = new AbsPushService();
        static readonly AbsFeedbackService feedback = new AbsFeedbackService();
        static readonly AbsRedemptonService redemption = new AbsRedemptonService();
        static readonly AbsMediationAdService mediation = new AbsMediationAdService();
        static readonly AbsRealNameService realName = new AbsRealNameService();

        public static LightGameConfig Config { get; private set; }

        public static void Init(LightGameConfig config)
        {
            Config = config;
            Log.D("Init appId = " + config.appID + ", privacy " + config.privacyUpdate + " / " + config.privacyValid);
            foreach (var callback in initCallbacks.ToArray()) callback.OnInitSuccess();
            initCallbacks.Clear();
        }

        /// <summary>Answers OnInitSuccess once the SDK is initialised: at once if it already is.</summary>
        public static void AddSdkInitCallback(ILGSdkInitCallback callback)
        {
            if (Config != null) callback.OnInitSuccess();
            else initCallbacks.Add(callback);
        }

        public static void SetAntiAddictionGlobalCallback(ILGAntiAddictionGlobalCallback callback) => antiAddictionCallback = callback;

        public static void SetGlobalRealNameAuthCallback(Action<bool, bool> onSuccess, Action<int, string> onFail)
        {
            realNameSuccess = onSuccess;
            realNameFail = onFail;
        }

        /// <summary>There is no privacy dialog here: the player counts as agreeing at once.</summary>
        public static void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback)
        {
            Log.D("Privacy policy agreed, permissions: " + string.Join(", ", callback.onUserAgree()));
        }

        public static AbsPushService GetPushService() => push;
        public static LGAbsAccountService GetAccountService() => account;
        public static AbsFeedbackService GetFeedbackService() => feedback;
        public static AbsRedemptonService GetRedemptonService() => redemption;
        public static AbsMediationAdService GetMediationAdService() => mediation;
        public static AbsRealNameService GetRealNameService() => realName;

        public static void NormalLogin() => account.Login(false, LGApiLoginType.Normal);
        public static void SwitchAccount() => account.Login(true, LGApiLoginType.Switch);
        public static void VisitorBindAccount() => account.Bind();
        public static bool IsVisitor() => account.User == null || account.User.IsVisitor;

        /// <summary>The server's part: its anti-addiction check reaches the game's global callback.</summary>
        public static void TriggerAntiAddiction(LGAntiAddictionGlobalResult result) => antiAddictionCallback?.onTriggerAntiAddiction(result);

        /// <summary>For the host: forgets the config, the signed-in user, used codes and push handlers.</summary>
        public static void Reset()
        {
            Config = null;
            initCallbacks.Clear();
            antiAddictionCallback = null;
            account.User = null;
            redemption.used.Clear();
            AbsPushService.Reset();
        }
    }

    /// <summary>Runs posted tasks on the game's thread, from the frame loop.</summary>
    public static class UnityDispatcher
    {
        public static void PostTask(Action task) => UnitThreadUtil.QueueOnMainThread(task, 0f);
    }

    public static class UnitThreadUtil
    {
        public static void QueueOnMainThread(Action action, float delay) => MainThreadQueue.Add(action, delay);
    }

    internal class MainThreadQueue : MonoBehaviour
    {
        static MainThreadQueue instance;
        readonly List<(float time, Action action)> tasks = new List<(float, Action)>();

        internal static void Add(Action action, float delay)
        {
            if (!instance)
            {
                var go = new GameObject("LightGameSDK");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadQueue>();
            }
            instance.tasks.Add((Time.time + delay, action));
        }

        void Update()
        {
            foreach (var task in tasks.ToArray())
            {
                if (Time.time < task.time - 1e-4f) continue;
                tasks.Remove(task);
                task.action();
            }
        }
    }

    public static class LGLogManager
    {
        static readonly string did = NewId(), iid = NewId(), ssid = NewId();
        static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 16);

        public static string GetDid() => did;
        public static string GetIid() => iid;
        public static string GetSsid() => ssid;
        public static void OnEventV3(string eventName, string paramJson) => Log.D("Event " + eventName + " " + paramJson);
        /// <summary>No experiments run here, so every key answers its default.</summary>
        public static string GetAbConfig(string key, string defaultValue) => defaultValue;
    }

    public static class ApmAgent
    {
        public static void Init() => Log.D("APM started");
    }

    public static class Log
    {
        public static void D(string message) => UnityEngine.Debug.Log("[LightGameSDK] " + message);
    }
}

namespace LightGameSdkHelper
{
    /// <summary>The same facade under the helper's name.</summary>
    public class LightGameSDK : ByteDance.Union.LightGameSDK { }
}
