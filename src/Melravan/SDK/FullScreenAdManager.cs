/*
 * Drives full-screen video ads through the AdsBase cycle, binding its load, cache, show, click and
 * close hooks to the SDK's full-screen events. PreLoad requests a new ad only when none is cached,
 * and raises Mediation_FullScreenVideoAd_OnRequest just before each request.
 */
using System;
using ByteDance.Union;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;

namespace Melravan.SDK
{
    /// <summary>
    /// Full-screen video ads; every shown ad counts as rewarded, since there is no verify event.
    /// </summary>
    public sealed class FullScreenAdManager : AdsBase
    {
        /// <summary>
        /// Static, so handlers hear requests from every FullScreenAdManager instance and stay
        /// subscribed independently of any one instance.
        /// </summary>
        public static event Action Mediation_FullScreenVideoAd_OnRequest;

        public FullScreenAdManager()
        {
            moduleName = "FullScreenAd";
        }

        public FullScreenAdManager(string moduleName) : base(moduleName)
        {
        }


        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnError += OnLoadFail;
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached += OnLoadSuc;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction += OnShow;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction += OnClick;
            // The SDK close event goes straight to AdsBase.OnClose, which hands the caller the
            // reward flag set in OnShow.
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction += OnClose;
        }

        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnError -= OnLoadFail;
            AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached -= OnLoadSuc;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction -= OnShow;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction -= OnClick;
            AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction -= OnClose;
        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // PreLoad also runs on every close and retry; an ad that is still cached is kept
            // rather than replaced.
            if (IsAvailable())
            {
                return;
            }

            if (Mediation_FullScreenVideoAd_OnRequest != null)
            {
                Mediation_FullScreenVideoAd_OnRequest();
            }

            var lGMediationAdSlot = new LGMediationFullScreenVideoAdDTO();
            lGMediationAdSlot.android_AdId = MelravanSdkUtils.InterstitialId;

            // The SDK receives 1 for either portrait orientation and 2 for any other value, such
            // as LandscapeLeft, read at load time.
            if (Screen.orientation == ScreenOrientation.Portrait ||
                Screen.orientation == ScreenOrientation.PortraitUpsideDown)
            {
                lGMediationAdSlot.videoPlayOrientation = 1;
            }
            else
            {
                lGMediationAdSlot.videoPlayOrientation = 2;
            }

            lGMediationAdSlot.isExpressAd = true;
            LightGameSDK.GetMediationAdService().LoadFullScreenVideoAd(lGMediationAdSlot);
        }

        protected override void OnShow()
        {
            // Marks rewarded once the ad shows, so callers get true on its close; with no ad shown
            // they get false.
            base.OnShow();
            OnRewardVerify();
        }

        protected override bool ShowMediationAd()
        {
            // A missing or differently typed cached object gives false, so ShowAd closes at once
            // and the caller gets (false, false).
            var curFullScreenVideoAd = absMediation as AbsMediationFullScreenVideoAd;
            if (curFullScreenVideoAd != null)
            {
                curFullScreenVideoAd.showFullScreenVideoAd();
                return true;
            }

            return false;
        }
    }
}
