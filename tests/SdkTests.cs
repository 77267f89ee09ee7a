/*
 * Exercises MelravanSdkUtils' static calls against the scene's SDK component. Each test loads a
 * scene through Sdk, which switches the spawner off and optionally changes the component's
 * settings, then calls the static API and checks callbacks, static properties and log lines.
 * Handlers added to static events are removed in finally blocks, so a failing test leaves none
 * attached for later tests. Most callbacks are checked right after the call returns, so those
 * tests rely on them running synchronously.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union;
using Melravan.SDK;
using UnityEngine;
using Xunit;

/// <summary>MelravanSdkUtils' calls, started by the frame loop on the scene's SDK object.</summary>
public class SdkTests : Harness
{
    /// <summary>
    /// Disabling the spawner keeps enemies out of SDK tests. Any settings are applied to the sdk
    /// component inside the load callback, which is how switches such as AutoInitSdk are in place
    /// during the load.
    /// </summary>
    void Sdk(Action<MelravanSdkUtils> settings = null) => Load(s =>
    {
        s.spawner.gameObject.SetActive(false);
        settings?.Invoke(s.sdk);
    });

    [Fact]
    public void StartUpCopiesIdsAndFinishesOnTheSdkCallback()
    {
        var raised = 0;
        Action onFinished = () => raised++;
        MelravanSdkUtils.OnSdkInitFinished += onFinished;
        try
        {
            Sdk();
        }
        finally
        {
            MelravanSdkUtils.OnSdkInitFinished -= onFinished;
        }
        // Start-up copies the configured ids and the device ids from LGLogManager, and the user
        // unique id takes the device id.
        Assert.Equal(("100001", "reward-1", "splash-1"), (MelravanSdkUtils.AppId, MelravanSdkUtils.RewardVideoId, MelravanSdkUtils.SplashAdId));
        Assert.Equal((LGLogManager.GetDid(), LGLogManager.GetIid(), LGLogManager.GetSsid()), (MelravanSdkUtils.Did, MelravanSdkUtils.Iid, MelravanSdkUtils.SsID));
        Assert.Equal(MelravanSdkUtils.Did, MelravanSdkUtils.UserUniqueID);
        Assert.True(MelravanSdkUtils.IsSdkInitFinished);
        // The finish event fired exactly once during the load.
        Assert.Equal(1, raised);
        Assert.True(MelravanSdkUtils.IsAccoutModuleAvailable());
    }

    [Fact]
    public void InitializeByHandRunsOnceAndThrowsOnAMalformedDate()
    {
        Sdk(s => s.AutoInitSdk = false);
        // With AutoInitSdk off, loading leaves the SDK unfinished. Two Initialize calls followed
        // by one frame finish it.
        Assert.False(MelravanSdkUtils.IsSdkInitFinished);
        MelravanSdkUtils.Initialize();
        MelravanSdkUtils.Initialize();
        Engine.Step(Frame);
        Assert.True(MelravanSdkUtils.IsSdkInitFinished);
        Engine.Reset();
        Sdk(s => { s.AutoInitSdk = false; s.PrivacyTime_ValidDate = "2027-01"; });
        // A malformed privacy valid-date setting makes Initialize throw IndexOutOfRangeException.
        // A second call then returns without throwing, and the instance reports itself
        // initialized.
        Assert.Throws<IndexOutOfRangeException>(() => MelravanSdkUtils.Initialize());
        MelravanSdkUtils.Initialize();
        Assert.True(MelravanSdkUtils.Instance.IsInitialized);
    }

    [Fact]
    public void RewardVideoReportsTheRewardAndReloads()
    {
        Sdk();
        Assert.True(MelravanSdkUtils.IsRewardVideoAvailable());
        (bool, bool)? result = null;
        // The callback runs before ShowRewardVideo returns, with rewarded true and no jump link,
        // and a new ad is available right afterwards.
        MelravanSdkUtils.ShowRewardVideo((rewarded, jumpLink) => result = (rewarded, jumpLink));
        Assert.Equal((true, false), result);
        Assert.True(MelravanSdkUtils.IsRewardVideoAvailable());
    }

    [Fact]
    public void AFailedLoadRetriesAfterRetryTimeAndShowingNothingReportsFalse()
    {
        var requests = 0;
        Action onRequest = () => requests++;
        RewardVideoAdManager.Mediation_RewardVideoAd_OnRequest += onRequest;
        try
        {
            // An empty Android group id makes the load fail. There is one request during the load,
            // no more by 4.9 s and a second by 5.1 s, so the retry comes between those times.
            Sdk(s => s.RewardGroupId_Android = "");
            Assert.Equal(1, requests);
            Run(4.9f);
            Assert.Equal(1, requests);
            Run(0.2f);
            Assert.Equal(2, requests);
            (bool, bool)? result = null;
            // Showing with no ad loaded reports not rewarded and no jump link, and it asks for
            // another ad, which is the third request.
            MelravanSdkUtils.ShowRewardVideo((rewarded, jumpLink) => result = (rewarded, jumpLink));
            Assert.Equal((false, false), result);
            Assert.Equal(3, requests);
        }
        finally
        {
            RewardVideoAdManager.Mediation_RewardVideoAd_OnRequest -= onRequest;
        }
    }

    [Fact]
    public void FullScreenAdReportsTheJumpLinkAndReloads()
    {
        Sdk();
        Assert.True(MelravanSdkUtils.IsShowFullScreenAdAvailable());
        bool? jumpLink = null;
        // The full-screen ad reports a false jump link and is available again after showing.
        MelravanSdkUtils.ShowFullScreenAd(j => jumpLink = j);
        Assert.False(jumpLink);
        Assert.True(MelravanSdkUtils.IsShowFullScreenAdAvailable());
    }

    [Fact]
    public void FullScreenAdIsRewardedOnlyWhenOneShows()
    {
        // With the scene's full-screen module off, a standalone FullScreenAdManager is used.
        // ShowAd before OnInit reports not rewarded, and after OnInit it reports rewarded.
        Sdk(s => s.Ads_FullScreen = false);
        var module = new FullScreenAdManager();
        var results = new List<(bool, bool)>();
        module.ShowAd((rewarded, jumpLink) => results.Add((rewarded, jumpLink)));
        module.OnInit();
        try
        {
            module.ShowAd((rewarded, jumpLink) => results.Add((rewarded, jumpLink)));
        }
        finally
        {
            // OnDestroy runs in finally so the module is torn down even if ShowAd throws.
            module.OnDestroy();
        }
        Assert.Equal(new List<(bool, bool)> { (false, false), (true, false) }, results);
    }

    [Fact]
    public void SplashAdShowsTheCachedAdAndReloads()
    {
        Sdk();
        Assert.True(MelravanSdkUtils.IsSplashAdAvailable());
        MelravanSdkUtils.ShowSplashAd();
        // Showing the splash ad logs exactly one show line and one close line, and a splash ad is
        // available again afterwards.
        Assert.Equal(1, Count("<color=#FF33FF>AD(SplashAD) : OnShow</color>"));
        Assert.Equal(1, Count("<color=#FF33FF>AD(SplashAD) : OnClose</color>"));
        Assert.True(MelravanSdkUtils.IsSplashAdAvailable());
    }

    [Fact]
    public void AccountLogsInBindsAndSwitches()
    {
        Sdk();
        var results = new List<(bool, object)>();
        MelravanSdkUtils.AccountLogin((ok, user) => results.Add((ok, user)));
        // Login hands back an LGUser whose OpenID becomes OpenId and which GetUser returns. That
        // user starts as a visitor.
        var visitor = Assert.IsType<LGUser>(results[0].Item2);
        Assert.True(results[0].Item1);
        Assert.Equal(visitor.OpenID, MelravanSdkUtils.OpenId);
        Assert.Same(visitor, MelravanSdkUtils.GetUser());
        Assert.True(MelravanSdkUtils.IsVisitor());
        MelravanSdkUtils.AccountBind((ok, user) => results.Add((ok, user)));
        // Binding succeeds with the same user object and ends visitor status, and switching then
        // succeeds with a different OpenID.
        Assert.Equal((true, (object)visitor), results[1]);
        Assert.False(MelravanSdkUtils.IsVisitor());
        MelravanSdkUtils.AccountSwitch((ok, user) => results.Add((ok, user)));
        Assert.True(results[2].Item1);
        Assert.NotEqual(visitor.OpenID, MelravanSdkUtils.OpenId);
    }

    [Fact]
    public void BindingWithNobodySignedInFails()
    {
        Sdk();
        (bool, object)? result = null;
        MelravanSdkUtils.AccountBind((ok, info) => result = (ok, info));
        Assert.False(result.Value.Item1);
        // Without a login, bind fails and its info is an LGSDKBaseResult carrying the NotSignedIn
        // code.
        Assert.Equal(LGAbsAccountService.NotSignedIn, Assert.IsType<LGSDKBaseResult>(result.Value.Item2).code);
    }

    [Fact]
    public void RealNameVerifiesTheSignedInUserAndChecksPlayTime()
    {
        Sdk();
        var verified = new List<(bool, object)>();
        MelravanSdkUtils.RealNameVerified((ok, info) => verified.Add((ok, info)));
        // Verification fails with null info before login and succeeds after it. A null login
        // callback is accepted.
        MelravanSdkUtils.AccountLogin(null);
        MelravanSdkUtils.RealNameVerified((ok, info) => verified.Add((ok, info)));
        Assert.Equal(new List<(bool, object)> { (false, null), (true, null) }, verified);
        (bool, object, object)? check = null;
        MelravanSdkUtils.RealNameCheck((canPlay, played, left) => check = (canPlay, played, left));
        // The check reports that play is allowed, with 0 played and -1 left. The object casts make
        // the expected tuple's type match the callback's.
        Assert.Equal((true, (object)0, (object)(-1)), check);
    }

    [Fact]
    public void UserFeedbackReportsOpenedThenClosedWithNothingSent()
    {
        Sdk();
        var results = new List<(int, bool)>();
        MelravanSdkUtils.OpenUserFeedback((code, flag) => results.Add((code, flag)));
        // Feedback calls back twice: code 0 with true, then code 1 with false.
        Assert.Equal(new List<(int, bool)> { (0, true), (1, false) }, results);
    }

    [Fact]
    public void RedeemCodesAreInquiredAndConfirmed()
    {
        Sdk();
        var results = new List<(bool, string)>();
        MelravanSdkUtils.InquireRedeemCode("GIFT2026", (ok, info) => results.Add((ok, info)));
        MelravanSdkUtils.ConfirmRedeemCode("GIFT2026", (ok, info) => results.Add((ok, info)));
        Assert.True(results[0].Item1 && results[1].Item1);
        // Both steps succeed, and the inquiry's info contains the code.
        Assert.Contains("GIFT2026", results[0].Item2);
    }

    [Fact]
    public void EmptyOrUsedRedeemCodesFailWithTheirCode()
    {
        Sdk();
        var results = new List<(bool, string)>();
        // Confirming once with a null callback uses the code up, so the later inquiry and confirm
        // both fail with UsedCode. An empty code fails with EmptyCode.
        MelravanSdkUtils.ConfirmRedeemCode("GIFT2026", null);
        MelravanSdkUtils.InquireRedeemCode("GIFT2026", (ok, info) => results.Add((ok, info)));
        MelravanSdkUtils.ConfirmRedeemCode("GIFT2026", (ok, info) => results.Add((ok, info)));
        MelravanSdkUtils.InquireRedeemCode("", (ok, info) => results.Add((ok, info)));
        var used = AbsRedemptonService.UsedCode.ToString();
        Assert.Equal(new List<(bool, string)> { (false, used), (false, used), (false, AbsRedemptonService.EmptyCode.ToString()) }, results);
    }

    [Fact]
    public void ReportSendsEventsAndConfigAndIdfaAnswer()
    {
        Sdk();
        MelravanSdkUtils.Report("level_up");
        MelravanSdkUtils.Report("kill", "{\"n\":3}");
        MelravanSdkUtils.Report("");
        // Only non-empty event names are logged, and an event with no parameters logs {}.
        Assert.Equal(new[] { "[LightGameSDK] Event level_up {}", "[LightGameSDK] Event kill {\"n\":3}" }, logs.FindAll(l => l.StartsWith("[LightGameSDK] Event")));
        // GetAbConfig here returns the passed default.
        Assert.Equal("blue", MelravanSdkUtils.GetAbConfig("theme", "blue"));
        bool? idfa = null;
        MelravanSdkUtils.RequireIDFA(ok => idfa = ok);
        Assert.True(idfa);
    }

    [Fact]
    public void PushClickAndAntiAddictionReachTheGame()
    {
        Sdk();
        string pushed = null;
        (int, int)? antiAddiction = null;
        Action<string> onPush = log => pushed = log;
        Action<int, int> onAntiAddiction = (errno, canPlayTime) => antiAddiction = (errno, canPlayTime);
        MelravanSdkUtils.OnSdkPush += onPush;
        MelravanSdkUtils.OnSdkAntiAddiction += onAntiAddiction;
        try
        {
            LightGameSDK.GetPushService().DeliverPushMessage(new PushArriveCallbackEntity { title = "Sale", msgId = "7" });
            LightGameSDK.TriggerAntiAddiction(new LGAntiAddictionGlobalResult { Errno = 3, CanPlayTime = 600 });
            // One frame is stepped before the handlers are removed. Then the pushed text, its log
            // line, and the errno and play time are checked.
            Engine.Step(Frame);
        }
        finally
        {
            MelravanSdkUtils.OnSdkPush -= onPush;
            MelravanSdkUtils.OnSdkAntiAddiction -= onAntiAddiction;
        }
        Assert.Contains("--title = Sale", pushed);
        Assert.Contains("[LightGameSDK] " + pushed, logs);
        Assert.Equal((3, 600), antiAddiction);
        LightGameSDK.GetPushService().DeliverNotificationClick(new NotifyClickCallbackEntity { title = "Sale" });
        // A notification click logs the launch line once.
        Assert.Equal(1, Count("[LightGameSDK] Launch activity brought to front"));
    }

    [Fact]
    public void EveryCallFallsBackToItsDefaultWithItsModuleOff()
    {
        // With the login, real-name and three ad modules off, none of the calls below invokes its
        // callback and every availability check is false. The user also counts as a visitor and
        // GetUser returns null.
        Sdk(s => s.Account_Login = s.Account_RealName = s.Ads_Splash = s.Ads_RewardVideo = s.Ads_FullScreen = false);
        var called = false;
        MelravanSdkUtils.ShowRewardVideo((a, b) => called = true);
        MelravanSdkUtils.ShowFullScreenAd(a => called = true);
        MelravanSdkUtils.ShowSplashAd();
        MelravanSdkUtils.AccountLogin((a, b) => called = true);
        MelravanSdkUtils.AccountBind((a, b) => called = true);
        MelravanSdkUtils.RealNameVerified((a, b) => called = true);
        MelravanSdkUtils.RealNameCheck((a, b, c) => called = true);
        MelravanSdkUtils.OpenUserFeedback((a, b) => called = true);
        MelravanSdkUtils.InquireRedeemCode("GIFT2026", (a, b) => called = true);
        Assert.False(called);
        Assert.False(MelravanSdkUtils.IsRewardVideoAvailable() || MelravanSdkUtils.IsShowFullScreenAdAvailable() || MelravanSdkUtils.IsSplashAdAvailable() || MelravanSdkUtils.IsAccoutModuleAvailable());
        Assert.True(MelravanSdkUtils.IsVisitor());
        Assert.Null(MelravanSdkUtils.GetUser());
    }
}
