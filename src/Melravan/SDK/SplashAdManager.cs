/*
 * Loads and shows splash ads through the SDK's mediation service, on top of AdsBase. The base
 * class drives the flow, and this class adds the splash-specific events, the load request and the
 * show call. PreLoad asks for an express splash ad with the ad id from MelravanSdkUtils, unless
 * IsAvailable reports one already. ShowMediationAd plays whatever absMediation holds, if it is a
 * splash ad. The SDK reports load success, failure, show, time-over and close through static
 * events, which are routed to the base handlers.
 */
using System;
using ByteDance.Union;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;

namespace Melravan.SDK
{
    /// <summary>
    /// Splash ads; preloaded with SplashAdId and shown from the cache.
    /// </summary>
    public sealed class SplashAdManager : AdsBase
    {
        /// <summary>
        /// Sets moduleName after the base class's parameterless constructor has run.
        /// </summary>
        public SplashAdManager()
        {
            moduleName = "SplashAD";
        }

        public SplashAdManager(string moduleName) : base(moduleName)
        {
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            AbsMediationAdService.Mediation_SplashAd_OnError += OnLoadFail;
            AbsMediationAdService.Mediation_SplashAd_OnSplashAdCached += OnLoadSuc;
            AbsMediationSplashAd.MediationSplashAd_OnSplashAdShow_Interaction += OnShow;
            AbsMediationSplashAd.MediationSplashAd_OnSplashAdTimeOver_Interaction += OnTimeOver;
            AbsMediationSplashAd.MediationSplashAd_OnSplashAdClose_Interaction += OnClose;
        }

        /// <summary>
        /// Must mirror RegisterEvents exactly; these events are static, so a handler left on them
        /// keeps this manager reachable and still called.
        /// </summary>
        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
            AbsMediationAdService.Mediation_SplashAd_OnError -= OnLoadFail;
            AbsMediationAdService.Mediation_SplashAd_OnSplashAdCached -= OnLoadSuc;
            AbsMediationSplashAd.MediationSplashAd_OnSplashAdShow_Interaction -= OnShow;
            AbsMediationSplashAd.MediationSplashAd_OnSplashAdTimeOver_Interaction -= OnTimeOver;
            AbsMediationSplashAd.MediationSplashAd_OnSplashAdClose_Interaction -= OnClose;
        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // Skips the request when an ad is already available, so a repeated PreLoad does not
            // load twice.
            if (IsAvailable())
            {
                return;
            }

            var lGMediationAdSlot = new LGMediationSplashAdDTO();
            lGMediationAdSlot.android_AdId = MelravanSdkUtils.SplashAdId;
            lGMediationAdSlot.isExpressAd = true;
            LightGameSDK.GetMediationAdService().LoadSplashAd(lGMediationAdSlot);
        }

        protected override bool ShowMediationAd()
        {
            // absMediation is not assigned in this class; when it is null or holds another ad
            // type, the cast gives null and false is returned.
            var curSplashAd = absMediation as AbsMediationSplashAd;
            if (curSplashAd != null)
            {
                curSplashAd.showSplashAd();
                return true;
            }

            return false;
        }
    }
}
