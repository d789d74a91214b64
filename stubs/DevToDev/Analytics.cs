// Stand-in for the devtodev analytics SDK (DevToDev.Analytics and its parameter types).
// Nothing is sent: each call is recorded in Analytics.Events and logged when SetActiveLog(true) was called.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public enum AccrualType
    {
        Earned,
        Purchased
    }

    public class CustomEventParams
    {
        private readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

        public void AddParam(string key, int value) { m_Params[key] = value; }

        public void AddParam(string key, long value) { m_Params[key] = value; }

        public void AddParam(string key, double value) { m_Params[key] = value; }

        public void AddParam(string key, string value) { m_Params[key] = value; }

        public override string ToString()
        {
            return string.Join(", ", m_Params.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class LocationEventParams
    {
        private bool m_Success;
        private long m_Duration;
        private Dictionary<string, int> m_Earned = new Dictionary<string, int>();
        private Dictionary<string, int> m_Spent = new Dictionary<string, int>();

        public void SetSuccessfulCompletion(bool isSuccess) { m_Success = isSuccess; }

        public void SetDuration(long duration) { m_Duration = duration; }

        public void SetEarned(Dictionary<string, int> earned) { m_Earned = earned; }

        public void SetSpent(Dictionary<string, int> spent) { m_Spent = spent; }

        public override string ToString()
        {
            return string.Format("success={0}, duration={1}, earned=[{2}], spent=[{3}]", m_Success, m_Duration,
                string.Join(", ", m_Earned.Select(p => p.Key + "=" + p.Value)),
                string.Join(", ", m_Spent.Select(p => p.Key + "=" + p.Value)));
        }
    }

    public static class Analytics
    {
        private static bool _logEnabled;

        /// <summary>Every call made, in order, as text.</summary>
        public static readonly List<string> Events = new List<string>();

        public static string UserId
        {
            get { return _userId; }
            set { _userId = value; Record("UserId " + value); }
        }

        private static string _userId;

        private static void Record(string entry)
        {
            Events.Add(entry);
            if (_logEnabled)
            {
                Debug.Log("[devtodev] " + entry);
            }
        }

        public static void SetActiveLog(bool isActive) { _logEnabled = isActive; }

        /// <summary>
        /// Only the app key is recorded and secretKey is ignored, whereas the real SDK uses both
        /// keys when it sends data to its servers.
        /// </summary>
        public static void Initialize(string appKey, string secretKey) { Record("Initialize " + appKey); }

        public static void StartSession() { Record("StartSession"); }

        public static void CustomEvent(string eventName) { Record("CustomEvent " + eventName); }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            Record("CustomEvent " + eventName + " {" + eventParams + "}");
        }

        public static void Tutorial(int step) { Record("Tutorial " + step); }

        public static void RealPayment(string transactionId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
        {
            Record(string.Format("RealPayment {0} {1} {2} {3}", transactionId, inAppPrice, inAppName, inAppCurrencyISOCode));
        }

        public static void CurrencyAccrual(int amount, string currencyName, AccrualType accrualType)
        {
            Record(string.Format("CurrencyAccrual {0} {1} {2}", amount, currencyName, accrualType));
        }

        public static void CurrentLevel(int level) { Record("CurrentLevel " + level); }

        public static void LevelUp(int level, Dictionary<string, int> resources)
        {
            Record("LevelUp " + level + (resources == null ? string.Empty : " {" + string.Join(", ", resources.Select(p => p.Key + "=" + p.Value)) + "}"));
        }

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
        {
            Record(string.Format("InAppPurchase {0} {1} {2} {3} {4}", purchaseId, purchaseType, purchaseAmount, purchasePrice, purchaseCurrency));
        }

        public static void StartProgressionEvent(string locationName, LocationEventParams eventParams)
        {
            Record("StartProgressionEvent " + locationName + " {" + eventParams + "}");
        }

        public static void EndProgressionEvent(string locationName, LocationEventParams eventParams)
        {
            Record("EndProgressionEvent " + locationName + " {" + eventParams + "}");
        }
    }
}
