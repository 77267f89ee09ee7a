// Stand-in for the publisher's SDK (not the SDK): account, feedback, redeem codes, real name and
// push, answered at once from the stand-in's own state.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace ByteDance.Union
{
    public enum LGApiLoginType { Normal, Switch, Bind }

    public class LGUser
    {
        public string OpenID;
        public bool IsVisitor;
        internal bool realNameVerified, adult;
    }

    public class LGSDKBaseResult
    {
        public int code;
        public string message;
        public override string ToString() => code + ": " + message;
    }

    public class LGAbsAccountService
    {
        public const int NotSignedIn = 2001;
        public static event Action<LGUser, LGApiLoginType> Login_Success_Callback;
        public static event Action<LGSDKBaseResult, LGApiLoginType> Login_Fail_Callback;
        internal LGUser User;
        static int users;

        public void InitListener() => Log.D("Account listener ready");

        /// <summary>Signs in the current user, a new visitor when there is none, or another user on a switch.</summary>
        internal void Login(bool another, LGApiLoginType type)
        {
            if (User == null || another) User = new LGUser { OpenID = "user" + ++users, IsVisitor = !another };
            Login_Success_Callback?.Invoke(User, type);
        }

        internal void Bind()
        {
            if (User == null)
            {
                Login_Fail_Callback?.Invoke(new LGSDKBaseResult { code = NotSignedIn, message = "nobody is signed in" }, LGApiLoginType.Bind);
                return;
            }
            User.IsVisitor = false;
            Login_Success_Callback?.Invoke(User, LGApiLoginType.Bind);
        }
    }

    public class AbsFeedbackService
    {
        public static Action Feedback_Open_Success;
        public static Action<int, string> Feedback_Open_OnError;
        public static Action<bool> Feedback_Close;

        /// <summary>There is no form here: it opens and closes with nothing sent.</summary>
        public void OpenUserFeedback()
        {
            Feedback_Open_Success?.Invoke();
            Feedback_Close?.Invoke(false);
        }
    }

    public class AbsRedemptonService
    {
        public const int EmptyCode = 3001, UsedCode = 3002;
        public static Action<string> Redemption_Inquire_OnSuc;
        public static Action<int, string> Redemption_Inquire_OnError;
        public static Action<string> Redemption_Confirm_OnSuc;
        public static Action<int, string> Redemption_Confirm_OnError;
        internal readonly HashSet<string> used = new HashSet<string>();

        int Check(string code) => string.IsNullOrEmpty(code) ? EmptyCode : used.Contains(code) ? UsedCode : 0;
        static string Message(int error) => error == EmptyCode ? "empty redeem code" : "redeem code already used";

        public void InquireRedeemCode(string code)
        {
            var error = Check(code);
            if (error != 0) Redemption_Inquire_OnError?.Invoke(error, Message(error));
            else Redemption_Inquire_OnSuc?.Invoke(JsonSerializer.Serialize(new { code, valid = true }));
        }

        public void ConfirmRedeemCode(string code)
        {
            var error = Check(code);
            if (error != 0)
            {
                Redemption_Confirm_OnError?.Invoke(error, Message(error));
                return;
            }
            used.Add(code);
            Redemption_Confirm_OnSuc?.Invoke(JsonSerializer.Serialize(new { code, used = true }));
        }
    }

    public class AbsRealNameService
    {
        public const int NotSignedIn = 4001;
        /// <summary>Whether the identity the player enters is an adult's: the host's part.</summary>
        public static bool EnteredAdult = true;
        /// <summary>Seconds a minor, or a player not verified, may play in a day.</summary>
        public static int MinorPlaySeconds = 3600;
        public static Action<bool, bool> RealName_Auth_OnSuc;
        public static Action<int, string> RealName_Auth_OnError;
        public static Action<bool, int, int> RealName_PlayTime_OnResult;

        /// <summary>Verifies the signed-in user with the identity entered.</summary>
        public void RealNameAuth()
        {
            var user = LightGameSDK.GetAccountService().User;
            if (user == null)
            {
                RealName_Auth_OnError?.Invoke(NotSignedIn, "nobody is signed in");
                LightGameSDK.realNameFail?.Invoke(NotSignedIn, "nobody is signed in");
                return;
            }
            user.realNameVerified = true;
            user.adult = EnteredAdult;
            RealName_Auth_OnSuc?.Invoke(true, user.adult);
            LightGameSDK.realNameSuccess?.Invoke(true, user.adult);
        }

        /// <summary>Answers (can play, seconds played, seconds left); a verified adult has no limit (-1).</summary>
        public void CheckPlayTime()
        {
            var user = LightGameSDK.GetAccountService().User;
            var played = (int)Time.time;
            var left = user != null && user.realNameVerified && user.adult ? -1 : Math.Max(0, MinorPlaySeconds - played);
            RealName_PlayTime_OnResult?.Invoke(left != 0, played, left);
        }
    }

    public class LGPushEntity
    {
        public string from, title, text, imgUrl, openUrl, msgId;
    }

    public class PushArriveCallbackEntity : LGPushEntity { }
    public class NotifyClickCallbackEntity : LGPushEntity { }

    public class AbsPushService
    {
        public static event Action<NotifyClickCallbackEntity> Android_Notification_Click_Callback;
        public static event Action<PushArriveCallbackEntity> Android_Push_Message_Arrive_Callback;
        static bool callbacksReady;

        public void Android_EnableRedBadgeWithDefaultStrategy(bool enable) => Log.D("Push red badge " + (enable ? "on" : "off"));

        /// <summary>Push messages reach the game only after this.</summary>
        public void InitAndroidCallbackFinish()
        {
            callbacksReady = true;
            Log.D("Push callbacks ready");
        }

        public void Android_StartLaunchActivity() => Log.D("Launch activity brought to front");

        /// <summary>The server's part: a push message arrives.</summary>
        public void DeliverPushMessage(PushArriveCallbackEntity message)
        {
            if (callbacksReady) Android_Push_Message_Arrive_Callback?.Invoke(message);
        }

        /// <summary>The device's part: the player taps a notification.</summary>
        public void DeliverNotificationClick(NotifyClickCallbackEntity click)
        {
            if (callbacksReady) Android_Notification_Click_Callback?.Invoke(click);
        }

        internal static void Reset()
        {
            callbacksReady = false;
            Android_Notification_Click_Callback = null;
            Android_Push_Message_Arrive_Callback = null;
        }
    }
}
