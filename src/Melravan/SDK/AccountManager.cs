/*
 * Wraps the LightGameSDK account, feedback and redemption services for the game. OnInit must run
 * first: it initialises the SDK account listener and subscribes to the static login success and
 * failure events. Login, account switch and visitor binding each store one pending callback and
 * then start an SDK flow. The next login event answers that callback once and clears it. Feedback
 * and redeem calls instead reassign the SDK's static handler delegates on every call.
 */
using System;
using ByteDance.Union;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;
using Object = System.Object;

namespace Melravan.SDK
{
    public sealed class AccountManager : IMelravanSDKListener
    {
        /// <summary>
        /// Single pending result handler; a new request made before the previous one answers
        /// replaces it, and the earlier caller is never called back.
        /// </summary>
        private Action<bool, Object> callback;
        private bool isAvailable;
        private LGUser lgUser;
        private string moduleName = "Account";

        public AccountManager()
        {
        }

        public AccountManager(string moduleName)
        {
            this.moduleName = moduleName;
        }

        /// <summary>
        /// The module name is joined to the format text before formatting, so Log("OnLogin {0}", 1)
        /// under "Account" prints "Account : OnLogin 1" inside a blue colour tag. Braces in the
        /// module name would also be read as placeholders. Nothing prints unless
        /// MelravanSdkUtils.ShowLog is set.
        /// </summary>
        private void Log(string format, params Object[] args)
        {
            if (!MelravanSdkUtils.ShowLog)
            {
                return;
            }

            var message = string.Format("{0} : {1}", moduleName, format);
            Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#3366FF", message), args);
        }

        public void OnInit()
        {
            Log("OnInit");

            LightGameSDK.GetAccountService().InitListener();
            // The events are static, so each initialised instance receives every login result
            // until OnDestroy unsubscribes it.
            RegisterEvents();
            isAvailable = true;
        }

        public void OnDestroy()
        {
            Log("OnDestroy");
            UnRegisterEvents();
        }

        private void RegisterEvents()
        {
            LGAbsAccountService.Login_Success_Callback += LoginSuccessCallback;
            LGAbsAccountService.Login_Fail_Callback += LoginFailCallback;
        }

        private void UnRegisterEvents()
        {
            LGAbsAccountService.Login_Success_Callback -= LoginSuccessCallback;
            LGAbsAccountService.Login_Fail_Callback -= LoginFailCallback;
        }

        private void LoginSuccessCallback(LGUser user, LGApiLoginType apiLoginType)
        {
            Log("OnLoginSuc {0}", apiLoginType.ToString());
            // Success caches the user for GetUser and publishes its OpenID through
            // MelravanSdkUtils before the caller hears of it.
            MelravanSdkUtils.OpenId = user.OpenID;
            lgUser = user;
            if (callback != null) callback(true, user);

            // Clearing after delivery means a later event with no pending request reaches no
            // callback.
            OnClose();
        }

        private void LoginFailCallback(LGSDKBaseResult baseResult, LGApiLoginType apiLoginType)
        {
            Log("OnLoginFail {0}", apiLoginType.ToString());
            // On failure the Object argument is the SDK's result, not a user, so callers must
            // check the bool before casting.
            if (callback != null) callback(false, baseResult);

            OnClose();
        }

        private void OnClose()
        {
            callback = null;
        }

        public void OnLogin(Action<bool, Object> callback)
        {
            this.callback = callback;
            LightGameSDK.NormalLogin();
        }

        public void OnSwitchAccount(Action<bool, Object> callback)
        {
            this.callback = callback;
            LightGameSDK.SwitchAccount();
        }

        public void OnBindAccount(Action<bool, Object> callback)
        {
            this.callback = callback;
            LightGameSDK.VisitorBindAccount();
        }

        public bool IsVisitor()
        {
            return LightGameSDK.IsVisitor();
        }

        public LGUser GetUser()
        {
            return lgUser;
        }

        public bool IsAvailable()
        {
            return isAvailable;
        }

        /// <summary>
        /// The first callback argument tells which event fired: 0 for the open attempt (true if it
        /// opened) and 1 for closing, with whether feedback was submitted. With a null callback
        /// nothing is assigned, so handlers from an earlier call stay in place.
        /// </summary>
        public void OpenUserFeedback(Action<int, bool> feedback)
        {
            if (feedback != null)
            {
                AbsFeedbackService.Feedback_Open_Success = () =>
                {
                    Debug.Log("反馈系统打开成功");
                    feedback(0, true);
                };
                AbsFeedbackService.Feedback_Open_OnError = (code, message) =>
                {
                    Debug.Log(string.Format("反馈系统打开失败: code={0},msg={1}", code, message));
                    feedback(0, false);
                };
                AbsFeedbackService.Feedback_Close = (feedbackSuccess) =>
                {
                    Screen.orientation = ScreenOrientation.AutoRotation;
                    Debug.Log("反馈系统关闭,用户反馈成功: " + feedbackSuccess);
                    feedback(1, feedbackSuccess);
                };
            }

            LightGameSDK.GetFeedbackService().OpenUserFeedback();
        }

        public void InquireRedeemCode(string redeemCode, Action<bool, string> inquireback)
        {
            // Assignment replaces handlers left by an earlier inquiry, so only the latest callback
            // hears back. Errors pass just the numeric code, as text, and drop the message.
            AbsRedemptonService.Redemption_Inquire_OnSuc = (json) =>
            {
                Log("CheckRedeem isSuc = {0}, info = {1}", true, json);
                if (inquireback != null) inquireback(true, json);
            };
            AbsRedemptonService.Redemption_Inquire_OnError = (code, message) =>
            {
                Log("CheckRedeem isSuc = {0}, code = {1}, message = {2}", false, code, message);
                if (inquireback != null) inquireback(false, code.ToString());
            };
            LightGameSDK.GetRedemptonService().InquireRedeemCode(redeemCode);
        }

        public void ConfirmRedeemCode(string redeemCode, Action<bool, string> confirmback)
        {
            AbsRedemptonService.Redemption_Confirm_OnSuc = (result) =>
            {
                Log("ConfirmRedeem isSuc = {0}, result = {1}", true, result);
                if (confirmback != null) confirmback(true, result);
            };
            AbsRedemptonService.Redemption_Confirm_OnError = (code, message) =>
            {
                Log("ConfirmRedeem isSuc = {0}, code = {1}, message = {2}", false, code, message);
                if (confirmback != null) confirmback(false, code.ToString());
            };
            LightGameSDK.GetRedemptonService().ConfirmRedeemCode(redeemCode);
        }
    }
}
