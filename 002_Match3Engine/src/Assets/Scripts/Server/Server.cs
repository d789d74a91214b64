using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

namespace Assets.Scripts.Server
{
    /// <summary>
    /// The game's side of entering the game once the login is over: reads the bundle list and
    /// hands on to SceneLoader.LoadInitialBundles. Also fetches the raw events and special offers
    /// lists, whose callers parse the JSON themselves.
    /// </summary>
    public class Server : MonoSingleton<Server>
    {
        /// <summary>
        /// Set by the debug start screen (reset progress and cheat buttons).
        /// </summary>
        public bool IgnoreServerSave { get; set; }

        public bool Cheat { get; set; }

        protected override void Init()
        {
            base.Init();
            DontDestroyOnLoad(gameObject);
        }

        public void EnterGame()
        {
            PrepareLocalSaves();
            var storage = AssetBundlesLoader.CreateInstance(true).ServerBundlesStorage;

            Post(ConstantsNetwork.BUNDLES, GetBundlesPostData(), (success, resp) =>
            {
                // The last list the server sent is kept on disk for an offline start.
                if (success && storage.Deserialize(resp))
                {
                    storage.SaveToFile(resp);
                }
                else
                {
                    storage.LoadFromFile();
                }
                LoadInitialBundles();
            });
        }

        /// <summary>
        /// The login did not answer in time: the game starts from what is on the device.
        /// </summary>
        public void ForceEnterGame()
        {
            PrepareLocalSaves();
            AssetBundlesLoader.CreateInstance(true).ServerBundlesStorage.LoadFromFile();
            LoadInitialBundles();
        }

        public void GetEvents(Action<bool, string> callback)
        {
            Post(ConstantsNetwork.EVENTS, null, callback);
        }

        public void GetSpecialOffers(Action<bool, string> callback)
        {
            Post(ConstantsNetwork.SPECIAL_OFFERS, null, callback);
        }

        public void SaveMoney(string key, string price, string currency, string priceUSD)
        {
            var eventData = new JSONObject(JSONObject.Type.OBJECT);
            eventData.AddField(AnalyticsConstants.GS_PARAM_PRODUCT_NAME, key);
            eventData.AddField(AnalyticsConstants.GS_PARAM_DEPOSIT_AMOUNT, price);
            eventData.AddField(AnalyticsConstants.GS_PARAM_DEPOSIT_CURRENCY, currency);
            eventData.AddField("deposit_amount_usd", priceUSD);

            GameServer.Instance.TrackEvent(eventData);
        }

        private void PrepareLocalSaves()
        {
            var localStorage = GlobalStorageController.Instance.LocalStorage;
            if (localStorage.GetLocalSaves() == null)
            {
                localStorage.GetNewLocalSaves();
            }
        }

        private void LoadInitialBundles()
        {
            var loader = AssetBundlesLoader.Instance;
            loader.StreamingBundlesStorage.LoadFromFile();

            if (!loader.ServerBundlesStorage.IsLoaded() && !loader.StreamingBundlesStorage.IsLoaded())
            {
                // Without any bundle list nothing can be loaded; the player retries from the popup.
                MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection").OpenPopupFirstLoad(x => EnterGame());
                return;
            }

            MonoSingleton<SceneLoader>.Instance.LoadInitialBundles();
        }

        private string GetBundlesPostData()
        {
            var jsonObject = new JSONObject(JSONObject.Type.OBJECT);
            jsonObject.AddField("gv", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            jsonObject.AddField("platform", ConstantsNetwork.GetBundleType());
            return jsonObject.ToString();
        }

        private void Post(string path, string postData, Action<bool, string> callback)
        {
            StartCoroutine(PostCoroutine(path, postData, callback));
        }

        /// <summary>
        /// Sent as GameServerAPI sends its requests, but the callback gets the reply's raw text,
        /// which GameServerAPI only hands on parsed.
        /// </summary>
        private IEnumerator PostCoroutine(string path, string postData, Action<bool, string> callback)
        {
            string url = ConstantsNetwork.GetBaseURL() + ConstantsNetwork.NEW_API_REQUEST + path;
            byte[] body = Encoding.UTF8.GetBytes(postData ?? "{}");
            var headers = new Dictionary<string, string>();

            var account = GameServer.Instance.CurrentServerAcountData;
            if (account.IsAuthorized(GameServerAuthType.Session))
            {
                headers.Add("Authorization", account.GetAuthorizationString(GameServerAuthType.Session));
            }
            if (postData != null)
            {
                headers.Add("X-Signature", EncryptStringSample.StringCipher.ComputeHmac(body, ConstantsNetwork.GetServerKeyBytes()));
            }
            headers.Add("Content-Type", "application/json");

            WWW www = new WWW(url, body, headers);
            yield return www;

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log(string.Format("url: {0}; responce: {1}", url, www.error ?? www.text));
            }

            bool success = false;
            string text = null;
            if (www.error == null)
            {
                text = www.text;
                try
                {
                    success = "ok".Equals((string)JSONNode.Parse(text)["status"]);
                }
                catch (Exception)
                {
                    success = false;
                }
            }

            EventHelper.SafeCall(callback, success, text);
        }
    }
}
