/*
 * Bridges Unity to the native traceback library on Android through static JNI calls. Initialize
 * makes sure the singleton instance exists, sets the native debug-log flag, then calls the native
 * initialize with the current activity, key, user id and test flag. The other methods forward
 * consent, tags, purchases and JSON commands to the same native class. Every native call is
 * wrapped in a pushed JNI local frame that is popped afterward, so local references made during
 * the call are released.
 */
using System;
using System.Collections.Generic;
using Soomla.Traceback.Singletons;
using UnityEngine;

namespace Soomla.Traceback {
    public class SoomlaTraceback : CodeGeneratedSingleton {
        private const string TAG = "SOOMLA Traceback"; //used for Logging
        /// <summary>
        /// Copied into the native LogUtils.logDebug flag during Initialize, so native debug logging
        /// stays off.
        /// </summary>
        private const bool DEBUG = false;

        /// <summary>
        /// Keeps the singleton alive across scene loads.
        /// </summary>
        protected override bool DontDestroySingleton { get { return true; } }

        #region actions

        protected override void InitAfterRegisteringAsSingleInstance() {
            base.InitAfterRegisteringAsSingleInstance();
        }

        public static void Initialize(string appKey, string userId) {
            // Shorthand that initializes with test mode off.
            SoomlaTraceback.Initialize(appKey, userId, false);
        }

        public static void Initialize(string appKey, string userId, bool testMode) {
            // Creates or fetches the instance synchronously so the singleton exists before the
            // native setup runs.
            UnitySingleton.GetSynchronousCodeGeneratedInstance<SoomlaTraceback>();

            // Reserves room for up to 100 local references; popping with IntPtr.Zero discards them
            // all without keeping a result.
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniLogUtils = new AndroidJavaClass("com.soomla.traceback.LogUtils")) {
                jniLogUtils.SetStatic("logDebug", DEBUG);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);

            TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback");
            AndroidJNI.PushLocalFrame(100);
            // The Unity activity is fetched here because the native initialize takes it as its
            // first argument.
            using (AndroidJavaClass jniAppsFlyer = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jniAppsFlyer.CallStatic("initialize", jo, appKey, userId, testMode);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        public static void SetUserConsent(bool userConsent) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                jniSoomlaTraceback.CallStatic("setUserConsent", userConsent);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        public static void AddTags(List<string> tags) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                jniSoomlaTraceback.CallStatic("addTags", jsonStringFromList(tags));
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        public static void RemoveTags(List<string> tags) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                jniSoomlaTraceback.CallStatic("removeTags", jsonStringFromList(tags));
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        /// <summary>
        /// The amount is passed to the native method as a double, together with the item id and
        /// currency.
        /// </summary>
        public static void OnInAppPurchaseCompleted(string itemId, double amount, string currency) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                jniSoomlaTraceback.CallStatic("onInAppPurchaseCompleted", itemId, amount, currency);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }
        #endregion

        #region Inner functions
        /// <summary>
        /// A null or empty list yields an empty string rather than a JSON value. Otherwise each
        /// item is added in order to a JSONObject and its text form is returned, so a list of two
        /// tags becomes one string holding both.
        /// </summary>
        private static string jsonStringFromList(List<string> list) {
            if (list == null || list.Count == 0) {
                return String.Empty;
            }

            JSONObject jsonList = new JSONObject();

            foreach (var item in list) {
                jsonList.Add(item);
            }
            return jsonList.ToString();
        }

        private static void SendEventToHw(string eventJson) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                jniSoomlaTraceback.CallStatic("sendEvent", eventJson);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        private static void InitNativeLibs(string initJson) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                jniSoomlaTraceback.CallStatic("initNative", initJson);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        private static string RunNative(string runJson) {
            return SoomlaTraceback.RunNativeWithObject(runJson, null);
        }

        /// <summary>
        /// A null param selects the native overload that takes only the JSON; otherwise the object
        /// is passed as a second argument. The native string is stored in result so the frame can
        /// be popped before returning.
        /// </summary>
        private static string RunNativeWithObject(string runJson, object param) {
            AndroidJNI.PushLocalFrame(100);
            string result;
            using (AndroidJavaClass jniSoomlaTraceback = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback")) {
                if (param != null) {
                    result = jniSoomlaTraceback.CallStatic<string>("runNative", runJson, param);
                } else {
                    result = jniSoomlaTraceback.CallStatic<string>("runNative", runJson);
                }
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
            return result;
        }

        #endregion
    }
}
