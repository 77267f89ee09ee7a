/*
 * Drives rewarded video ads through the AdsBase cycle, binding the SDK's rewarded-video load,
 * show, error, verify, click and close events. Unlike the full-screen slot, a show counts as
 * rewarded only when the SDK's verify event reports success. Each load request carries
 * RewardVideoId, and Mediation_RewardVideoAd_OnRequest is raised just before it.
 */
using System;
using ByteDance.Union;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;

namespace Melravan.SDK
{
    public sealed class RewardVideoAdManager : AdsBase
    {
        /// <summary>
        /// Static, so it collects requests from every instance.
        /// </summary>
        public static event Action Mediation_RewardVideoAd_OnRequest;

        public RewardVideoAdManager()
        {
            moduleName = "RewardVideoAd";
        }

        public RewardVideoAdManager(string moduleName) : base(moduleName)
        {
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            AbsMediationAdService.Mediation_RewardVideoAd_OnError += OnLoadFail;
            AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached += OnLoadSuc;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction += OnShow;
            // A video error only logs in AdsBase; the caller's callback still waits for the close
            // event.
            AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction += OnShowFailed;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction += OnVideoRewardVerify;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction += OnClick;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction += OnClose;
        }

        protected override void UnRegisterEvents()
        {
            base.UnRegisterEvents();
            AbsMediationAdService.Mediation_RewardVideoAd_OnError -= OnLoadFail;
            AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached -= OnLoadSuc;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction -= OnShow;
            AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction -= OnShowFailed;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction -= OnVideoRewardVerify;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction -= OnClick;
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction -= OnClose;
        }

        /// <summary>
        /// Reward amount and name are ignored; a false verification leaves isRewarded false, so the
        /// close reports no reward.
        /// </summary>
        private void OnVideoRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
        {
            if (rewardVerify)
            {
                base.OnRewardVerify();
            }
        }

        protected override void PreLoad()
        {
            base.PreLoad();

            // Closes and load retries call PreLoad too; a still-cached ad is kept and no request
            // event fires.
            if (IsAvailable())
            {
                return;
            }

            if (Mediation_RewardVideoAd_OnRequest != null)
            {
                Mediation_RewardVideoAd_OnRequest();
            }

            var lGMediationAdSlot = new LGMediationRewardVideoAdDTO();
            lGMediationAdSlot.android_AdId = MelravanSdkUtils.RewardVideoId;

            // 1 for either portrait orientation, 2 for anything else, read at request time.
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
            lGMediationAdSlot.userID = "user123";
            LightGameSDK.GetMediationAdService().LoadRewardVideoAd(lGMediationAdSlot);
        }

        protected override bool ShowMediationAd()
        {
            // False when no rewarded ad is cached, which makes ShowAd close immediately with
            // (false, false).
            var curRewardVideoAd = absMediation as AbsMediationRewardVideoAd;
            if (curRewardVideoAd != null)
            {
                curRewardVideoAd.showRewardVideoAd();
                return true;
            }

            return false;
        }
    }
}
