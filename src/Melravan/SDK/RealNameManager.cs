/*
 * Forwards real-name verification and play-time checks to the SDK's real-name service. Each
 * request first stores a wrapper around the caller's callback in a static result hook on
 * AbsRealNameService, then starts the request. Logging goes through Log, which prints nothing
 * unless MelravanSdkUtils.ShowLog is set.
 */
using System;
using ByteDance.Union;
using ByteDance.Union.LightGameSdkHelper;
using UnityEngine;
using Object = System.Object;

namespace Melravan.SDK
{
    /// <summary>
    /// Wraps the SDK's real-name verification and its play-time check.
    /// </summary>
    public sealed class RealNameManager : IMelravanSDKListener
    {
        private string moduleName = "RealName";

        /// <summary>
        /// The format text is inserted into the wrappers as an argument, so its own placeholders
        /// are not read there; Debug.LogFormat fills them with args last.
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
        }

        public void OnDestroy()
        {
            Log("OnDestroy");
        }

        public void OnRealNameVerified(Action<bool, Object> callback)
        {
            // The hooks are assigned, not added to, so each call replaces the previous callback,
            // and only the latest caller hears a result. isAdult is logged, but the callback gets
            // null in its place.
            AbsRealNameService.RealName_Auth_OnSuc = (isRealNameValid, isAdult) =>
            {
                Log("RealNameVerified isSuc = {0}, isAdult = {1}", isRealNameValid, isAdult);
                if (callback != null) callback(isRealNameValid, null);
            };
            AbsRealNameService.RealName_Auth_OnError = (code, message) =>
            {
                Log("RealNameVerified isSuc = {0}, code = {1}, message = {2}", false, code, message);
                if (callback != null) callback(false, null);
            };
            LightGameSDK.GetRealNameService().RealNameAuth();
        }

        public void OnRealNameCheck(Action<bool, Object, Object> callback)
        {
            // The same replacement applies here: only the most recent callback gets canPlay,
            // playedTime and remainTime.
            AbsRealNameService.RealName_PlayTime_OnResult = (canPlay, playedTime, remainTime) =>
            {
                Log("RealNameCheck canPlay = {0}, playedTime = {1}, remainTime = {2}", canPlay, playedTime, remainTime);
                if (callback != null) callback(canPlay, playedTime, remainTime);
            };
            LightGameSDK.GetRealNameService().CheckPlayTime();
        }
    }
}
