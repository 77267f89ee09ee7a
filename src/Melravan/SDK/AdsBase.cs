/*
 * Base for one mediation ad slot: it holds at most one loaded ad object and the state of one show.
 * OnInit subscribes the subclass's SDK events, then calls PreLoad. A load success caches the ad
 * and marks it available; a failure schedules another PreLoad. ShowAd consumes the cached ad and
 * stores a callback. OnClose is reached from the SDK close event, or at once when nothing can be
 * shown; it reports the reward and click flags and requests the next ad.
 */
using System;
using ByteDance.Union;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;

namespace Melravan.SDK
{
    public abstract class AdsBase : IMelravanSDKListener
    {
        protected Action<bool, bool> callback;
        protected bool isJumpLink;
        protected bool isRewarded;
        protected bool isAvailable;
        protected string moduleName = "AdsBase";
        /// <summary>
        /// -1 retries failed loads without limit; a positive value caps retries after consecutive
        /// failures, and a success resets the count.
        /// </summary>
        protected int retryCount = -1;
        protected float retryTime = 5f;
        protected int curRetryCount;
        protected object absMediation;

        public AdsBase(string moduleName)
        {
            this.moduleName = moduleName;
        }

        public AdsBase()
        {
        }

        protected void Log(string format, params object[] args)
        {
            if (!MelravanSdkUtils.ShowLog)
            {
                return;
            }

            var message = string.Format("AD({0}) : {1}", moduleName, format);
            Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#FF33FF", message), args);
        }

        public virtual void OnInit()
        {
            Log("OnInit");

            RegisterEvents();
            PreLoad();
        }

        public virtual void OnDestroy()
        {
            Log("OnDestroy");

            UnRegisterEvents();
        }

        protected virtual void RegisterEvents()
        {
            Log("RegisterEvents");
        }

        protected virtual void UnRegisterEvents()
        {
            Log("UnRegisterEvents");
        }

        protected virtual void PreLoad()
        {
            Log("PreLoad");
        }

        protected virtual void OnLoadSuc(object absMediation)
        {
            curRetryCount = 0;
            isAvailable = true;
            this.absMediation = absMediation;
            Log("OnLoadSuc");
        }

        protected virtual void OnLoadFail(int code, string msg)
        {
            Log("OnLoadFail code = {0}, msg = {1}", code, msg);
            absMediation = null;
            // With retryCount 3, failures raise curRetryCount to 1, 2 and 3, each retrying after
            // retryTime seconds; the fourth failure stops retrying. At -1 the short-circuit skips
            // the increment.
            if (retryCount == -1 || ++curRetryCount <= retryCount)
            {
                UnitThreadUtil.QueueOnMainThread(() => { PreLoad(); }, retryTime);
            }
        }

        protected virtual void OnShow()
        {
            Log("OnShow");
        }

        protected virtual void OnShowFailed()
        {
            Log("OnShowFailed");
        }

        protected virtual void OnTimeOver()
        {
            Log("OnTimeOver");
        }

        protected virtual void OnSkip()
        {
            Log("OnSkip");
        }

        protected virtual void OnClick()
        {
            Log("OnClick");

            isJumpLink = true;
        }

        protected virtual void OnPreClose()
        {
        }

        protected virtual void OnClose()
        {
            Log("OnClose");

            // The next ad is requested and OnPreClose runs before the callback; the flags are
            // reset only after the callback has read them.
            absMediation = null;
            PreLoad();
            OnPreClose();
            if (callback != null)
            {
                callback(isRewarded, isJumpLink);
                callback = null;
            }

            isRewarded = false;
            isJumpLink = false;
        }

        protected virtual void OnRewardVerify()
        {
            Log("OnRewardVerify");

            isRewarded = true;
        }

        public void ShowAd(Action<bool, bool> callback)
        {
            Log("ShowAd");

            var isCached = IsAvailable();
            // Clearing availability first stops a second ShowAd before the close from reusing this
            // ad. An empty cache or a failed show closes at once and reports (false, false).
            isAvailable = false;

            isJumpLink = false;
            isRewarded = false;
            this.callback = callback;
            if (!isCached || !ShowMediationAd())
            {
                OnClose();
            }
        }

        protected abstract bool ShowMediationAd();

        public virtual bool IsAvailable()
        {
            return isAvailable;
        }
    }
}
