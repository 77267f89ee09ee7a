// Stand-in for the publisher's SDK (not the SDK): its ad mediation. A load with an ad id is cached
// at once; a shown ad plays through at once.
using System;

namespace ByteDance.Union.LightGameSdkHelper
{
    public class LGMediationAdDTO
    {
        public string android_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;
    }

    public class LGMediationRewardVideoAdDTO : LGMediationAdDTO { public string userID; }
    public class LGMediationFullScreenVideoAdDTO : LGMediationAdDTO { }
    public class LGMediationSplashAdDTO : LGMediationAdDTO { }

    public class AbsMediationAdService
    {
        public const int NoAdId = 5001;
        public static event Action<int, string> Mediation_RewardVideoAd_OnError;
        public static event Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdCached;
        public static event Action<int, string> Mediation_FullScreenVideoAd_OnError;
        public static event Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached;
        public static event Action<int, string> Mediation_SplashAd_OnError;
        public static event Action<AbsMediationSplashAd> Mediation_SplashAd_OnSplashAdCached;

        static void Load<T>(LGMediationAdDTO slot, Action<int, string> onError, Action<T> onCached, Func<T> ad)
        {
            Log.D("Load " + typeof(T).Name + " id = " + slot.android_AdId);
            if (string.IsNullOrEmpty(slot.android_AdId)) onError?.Invoke(NoAdId, "ad id is empty");
            else onCached?.Invoke(ad());
        }

        public void LoadRewardVideoAd(LGMediationRewardVideoAdDTO slot) => Load(slot, Mediation_RewardVideoAd_OnError, Mediation_RewardVideoAd_OnRewardVideoAdCached, () => new AbsMediationRewardVideoAd());
        public void LoadFullScreenVideoAd(LGMediationFullScreenVideoAdDTO slot) => Load(slot, Mediation_FullScreenVideoAd_OnError, Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached, () => new AbsMediationFullScreenVideoAd());
        public void LoadSplashAd(LGMediationSplashAdDTO slot) => Load(slot, Mediation_SplashAd_OnError, Mediation_SplashAd_OnSplashAdCached, () => new AbsMediationSplashAd());
    }

    public class AbsMediationRewardVideoAd
    {
        public static event Action MediationRewardAd_OnRewardedAdShow_Interaction;
        public static event Action MediationRewardAd_OnVideoError_Interaction;
        public static event Action<bool, float, string> MediationRewardAd_OnRewardVerify_Interaction;
        public static event Action MediationRewardAd_OnRewardClick_Interaction;
        public static event Action MediationRewardAd_OnRewardedAdClosed_Interaction;

        public void showRewardVideoAd()
        {
            MediationRewardAd_OnRewardedAdShow_Interaction?.Invoke();
            MediationRewardAd_OnRewardVerify_Interaction?.Invoke(true, 1, "reward");
            MediationRewardAd_OnRewardedAdClosed_Interaction?.Invoke();
        }
    }

    public class AbsMediationFullScreenVideoAd
    {
        public static event Action MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction;
        public static event Action MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction;
        public static event Action MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction;

        public void showFullScreenVideoAd()
        {
            MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction?.Invoke();
            MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction?.Invoke();
        }
    }

    public class AbsMediationSplashAd
    {
        public static event Action MediationSplashAd_OnSplashAdShow_Interaction;
        public static event Action MediationSplashAd_OnSplashAdTimeOver_Interaction;
        public static event Action MediationSplashAd_OnSplashAdClose_Interaction;

        public void showSplashAd()
        {
            MediationSplashAd_OnSplashAdShow_Interaction?.Invoke();
            MediationSplashAd_OnSplashAdTimeOver_Interaction?.Invoke();
            MediationSplashAd_OnSplashAdClose_Interaction?.Invoke();
        }
    }
}
