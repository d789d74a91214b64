// Stand-in for the back-office analytics SDK that the game's DorberoBackofficeAnalyticsSystem wraps.
// Nothing is sent: each call is recorded in BackOffice.Events and logged.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace BackOfficeSDK
{
    public class CustomParams
    {
        private readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

        public void PutInt(string key, int value) { m_Params[key] = value; }

        public void PutLong(string key, long value) { m_Params[key] = value; }

        public void PutDouble(string key, double value) { m_Params[key] = value; }

        public void PutString(string key, string value) { m_Params[key] = value; }

        public override string ToString()
        {
            return string.Join(", ", m_Params.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class LevelAttemptInfo
    {
        public int BundleVersion;
        public int LevelVer;
        public DateTime LevelVerDate;
        public string ABGroup;
        public bool IsTutorial;
        public int TypeId;
        public int LevelId;
        public int Goal1;
        public int Goal2;
        public int TilesRec1;
        public int TilesRec2;
        public int StepsLim;
        public bool Completed;
        public int AddSteps;
        public int BoostsOnLvl;
        public int BoostsBeforeLvl;
        public int UnusedSteps;
        public int GoldValue;
        public int CoinsSpent;
        public bool NewDepositor;
        public float Gross;
        public bool IsDepositorClient;
        public int Crown;
    }

    public class ProductMovementInfo
    {
        public string ProductType;
        public long ProductAmount;
        public long ProductBalance;
        public string Action;
        public string TriggerId;
        public string TriggerSourceId;
        public long UserCost;
        public long LevelId;
        public int BundleVersion;
        public bool IsDepositorClient;
    }

    public static class BackOffice
    {
        /// <summary>Every call made, in order, as text.</summary>
        public static readonly List<string> Events = new List<string>();

        public static bool LogEnable { get; set; }

        public static string PushToken { get; set; }

        public static string GameUserId { get; set; }

        public static void AppOpen(string appKey)
        {
            Record("AppOpen");
        }

        public static void SendEvent(string eventName, CustomParams customParams)
        {
            Record(eventName + (customParams == null ? string.Empty : " {" + customParams + "}"));
        }

        public static void Purchase(float amount, string currency, string productId, string transactionId)
        {
            Record(string.Format("Purchase {0} {1} {2} {3}", amount, currency, productId, transactionId));
        }

        public static void LevelAttempt(LevelAttemptInfo info)
        {
            Record("LevelAttempt " + JsonConvert.SerializeObject(info));
        }

        public static void ProductMovement(ProductMovementInfo info)
        {
            Record("ProductMovement " + JsonConvert.SerializeObject(info));
        }

        private static void Record(string entry)
        {
            Events.Add(entry);
            Debug.Log("[BackOffice] " + entry);
        }
    }
}
