/*
 * Singleton that loads Unity asset bundles and serves typed assets out of them. A bundle is read
 * from a copy under StreamingAssets when its CRC matches the bundle list, and otherwise from its
 * URL through Unity's versioned cache. Bundle metadata (URL, CRC, version, size) comes from
 * whichever bundle list is loaded, the server list first and the streaming list second. Callers
 * start a load with LoadAssetBundle or LoadAssetBundleWithCallback, then wait by polling
 * IsAssetBundleLoaded or GetBundleLoadingProgress or by listening to OnAssetBundleLoad. Only after
 * that do they read assets through GetBundleAsset and the typed wrappers, which cache each result
 * per bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.CodeDom;
using System.Text.RegularExpressions;
using UnityEngine.Networking;

public class AssetBundlesLoader : MonoSingleton<AssetBundlesLoader>
{
    /// <summary>
    /// Pairs an in-flight web request with an optional async operation; progress comes from the
    /// request when there is one and from the operation otherwise, and Abort only touches the
    /// request.
    /// </summary>
    public struct RequestData
    {
        public UnityWebRequest request;

        public AsyncOperation operation;

        public RequestData(UnityWebRequest webRequest, AsyncOperation asyncOperation)
        {
            request = webRequest;
            operation = asyncOperation;
        }

        public float GetProgress()
        {
            if (request == null)
            {
                return operation.progress;
            }
            return request.downloadProgress;
        }

        public void Abort()
        {
            if (request != null)
            {
                request.Abort();
            }
        }
    }

    public enum AssetBundlesVariant
    {
        GraphicsHD,
        GraphicsSD
    }

    /// <summary>
    /// Entry in the static loaded-bundle table; Version is the full version the bundle was
    /// requested with.
    /// </summary>
    public struct AssetBundleCached
    {
        public AssetBundle Bundle;
        public Int32 Version;
    }

    public BundlesStorage ServerBundlesStorage { get; private set; }
    public StreamingBundlesStorage StreamingBundlesStorage { get; private set; }

    public event Action<string> OnAssetBundleLoad;

    /// <summary>
    /// Bundle list used for every metadata lookup: the server list once it has loaded, else the
    /// streaming list if that has loaded, else the server list's dictionary even though it is not
    /// loaded yet. AddBundleParams and ClearBundleParams change whichever dictionary this returns
    /// at that moment.
    /// </summary>
    private Dictionary<string, BundleParams> _serverBundles
    {
        get
        {
            if (ServerBundlesStorage.IsLoaded())
            {
                return ServerBundlesStorage.Bundles;
            }
            else if (StreamingBundlesStorage.IsLoaded())
            {
                return StreamingBundlesStorage.Bundles;
            }
            else
            {
                return ServerBundlesStorage.Bundles;
            }
        }
    }

    private AssetBundlesVariant _variant = AssetBundlesVariant.GraphicsHD;

    private const string TIMEOUT_ERROR = "Timeout error";

    /// <summary>
    /// Length in unscaled seconds of each window in which download progress must advance; see the
    /// stall check in LoadAssetBundleWWW.
    /// </summary>
    private const float CHECK_TIMEOUT_TIME = 30;
    /// <summary>
    /// A window without progress counts as a timeout only if more than this many frames passed in
    /// it.
    /// </summary>
    private const Int32 MIN_FRAME_COUNT = 5;
    
    /// <summary>
    /// When the response code read one frame after sending equals this value, the stall watch in
    /// LoadAssetBundleWWW is skipped.
    /// </summary>
    private const Int32 CACHE_DOWNLOAD_RESPONCE_CODE = -200;

    /// <summary>
    /// Static, so loaded bundles outlive this component; Init unloads whatever an earlier instance
    /// left here.
    /// </summary>
    private static Dictionary<string, AssetBundleCached> _bundlesCache = new Dictionary<string, AssetBundleCached>();
    
    /// <summary>
    /// Per-bundle cache of loaded assets keyed by type name plus path or name; null results are
    /// stored too.
    /// </summary>
    private Dictionary<string, Dictionary<string, UnityEngine.Object>> _assetsCache = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
    /// <summary>
    /// Bundles with a request in flight; checked together with _bundlesCache so a second request
    /// for the same bundle is not started while one runs.
    /// </summary>
    private Dictionary<string, RequestData> _bundlesLoadingWWW = new Dictionary<string, RequestData>();
    /// <summary>
    /// Bundles whose necessary server load failed; they are retried together when the
    /// lost-connection popup calls TryReloadFailesBundles.
    /// </summary>
    private List<String> _bundlesLoadFailed = new List<string>();

    /// <summary>
    /// Unanchored, so any bundle name containing location_ anywhere matches.
    /// </summary>
    private static Regex _ignorePostfixRegex = new Regex("location_");

    protected override void Init()
    {
        base.Init();

        // Releases bundles left in the static cache by a previous instance before anything new is
        // loaded.
        UnloadAssetBundles();

        _variant = CalculateAssetBundleVariant();
        Debug.Log("Bundle Variant " + _variant);

        DontDestroyOnLoad(gameObject);

        // Both bundle lists share the major bundle version from general settings: the server list
        // under persistentDataPath, the streaming list under StreamingAssets/AssetBundles.
        Int32 majorBundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        ServerBundlesStorage = new BundlesStorage(Application.persistentDataPath, majorBundleVersion);
        StreamingBundlesStorage = new StreamingBundlesStorage(string.Format("{0}/{1}", Application.streamingAssetsPath, "AssetBundles"), majorBundleVersion);

    }

    public T GetResourceAsset<T>(string bundleName, string path, string assetName, string extension, bool useAssetsCache = true) where T : UnityEngine.Object
    {
        // Example: path UI, assetName Icon, extension prefab gives
        // Assets/Prefabs/ResBundles/UI/Icon.prefab.
        var fullPath = string.Format("{0}/{1}/{2}.{3}", "Assets/Prefabs/ResBundles", path, assetName, extension);
        return GetBundleAsset<T>(bundleName, fullPath, useAssetsCache);
    }

    public TextAsset GetSettingsXMLAsset(string path, string assetName)
    {
        return GetSettingsAsset<TextAsset>("settings", path, assetName, "xml");
    }

    /// <summary>
    /// Each typed getter here loads a ScriptableObject from the settings bundle and converts it
    /// with as, so an asset of another type yields null instead of an exception.
    /// </summary>
    public IStagesContainer GetActionAsset(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset")  as IStagesContainer;
    }

    public EventPackSettings GetEventPackSettingsAsset(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as EventPackSettings;
    }

    public Business.BusinessSettings GetBusinessPackSettingsAsset(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Business.BusinessSettings;
    }

    public AdvertisementSettings GetAdvertisementSettingsAsset(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as AdvertisementSettings;
    }

    public Products.ProductsPackStorage GetProductsPackStorage(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Products.ProductsPackStorage;
    }

    public Tooltips.TooltipDatabase GetTooltipsAsset(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Tooltips.TooltipDatabase;
    }

    public LevelBoostersSettingsPack GetLevelBoosterSettingsPack(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as LevelBoostersSettingsPack;
    }

    public BoostersSettings GetBoosterSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as BoostersSettings;
    }

    public SpecialEventSettings GetSpecialEventsSettings()
    {
        // A null path reads Assets/SettingsBundles/SpecialEventsSettings.asset directly.
        return GetSettingsAsset<ScriptableObject>("settings", null, "SpecialEventsSettings",  "asset") as SpecialEventSettings;
    }

    public LevelBoostersSettingsPack GetLevelBoostersSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as LevelBoostersSettingsPack;
    }

    public Match3Engine.FUE.FUESettings GetFUESettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Match3Engine.FUE.FUESettings;
    }

    public Assets.Scripts.Quests.QuestsDatabase GetQuestsDatabase(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Assets.Scripts.Quests.QuestsDatabase;
    }

    public BuildingSettingsSpace.BuildingsSettings GetBuildingSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as BuildingSettingsSpace.BuildingsSettings;
    }

    public Shop.ShopPacksStorage GetShopSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Shop.ShopPacksStorage;
    }

    public Training.TrainingSettings GetTrainingSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Training.TrainingSettings;
    }
    
    public Puzzle.PuzzleSettings GetPuzzleSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as Puzzle.PuzzleSettings;
    }


    public SpriteDataBase GetSpriteDataBase(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as SpriteDataBase;
    }

    public LivesArtDatabase GetLivesArtDatabase(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as LivesArtDatabase;
    }

	public ScriptableObject GetPasserDataBase(string assetName)
	{
		return GetSettingsAsset<ScriptableObject>("settings", "PassersData", assetName, "asset");
	}

    public ScriptableObject GetScriptableObject(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset");
    }

    public Match3Level.LevelData GetMatch3LevelData(string path, string assetName)
    {
        // Level data comes from the settings_levels bundle, which must itself be in _bundlesCache
        // for this to return an asset.
        return GetSettingsAsset<ScriptableObject>("settings_levels", path, assetName, "asset") as Match3Level.LevelData;
    }

    public TextAsset GetMatch3TextData(string path, string assetName)
    {
        return GetSettingsAsset<TextAsset>("settings_levels", path, assetName, "xml");
    }

    public TextAsset GetAdditionalProductsData(string path, string assetName)
    {
        return GetSettingsAsset<TextAsset>("settings", path, assetName, "json");
    }

    public TextStyleAtlassesSettings GetTextStyleAtlassesSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as TextStyleAtlassesSettings;
    }

    public SharingSettings GetSharingSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as SharingSettings;
    }

    public OpenGraphSharingSettings GetOGSharingSettings(string path, string assetName)
    {
        return GetSettingsAsset<ScriptableObject>("settings", path, assetName, "asset") as OpenGraphSharingSettings;
    }

    public T GetSettingsAsset<T>(string bundleName, string path, string assetName, string extension) where T : UnityEngine.Object
    {
        string fullPath;
        // A null or empty path drops the folder segment: assetName Foo, extension xml gives
        // Assets/SettingsBundles/Foo.xml, while path Bar gives Assets/SettingsBundles/Bar/Foo.xml.
        if (string.IsNullOrEmpty(path))
        {
            fullPath = string.Format("{0}/{1}.{2}", "Assets/SettingsBundles", assetName, extension);
        }
        else
        {
            fullPath = string.Format("{0}/{1}/{2}.{3}", "Assets/SettingsBundles", path, assetName, extension);
        }

        return GetBundleAsset<T>(bundleName, fullPath);
    }
    
    public T GetLocationAtlasAsset<T>(string bundleName, string assetName) where T : SpriteAssetData
    {
        string path = string.Empty;
        // Only the SD variant adds the SD/ folder, e.g.
        // Assets/Art/Locations/Atlases/SD/Name.asset; the HD variant reads from the atlas root.
        if (GetAssetBundleVariant() == AssetBundlesLoader.AssetBundlesVariant.GraphicsSD)
        {
            path = "SD/";
        }
        
        var fullPath = string.Format("{0}/{1}{2}.{3}", "Assets/Art/Locations/Atlases", path, assetName, "asset");
        return GetBundleAsset<T>(bundleName, fullPath);
    }

    public T GetBundleAsset<T>(string bundleName, string fullPath, bool useAssetCache = true) where T : UnityEngine.Object
    {
        // The inner dictionary is created on first use even when the result will not be cached.
        if (_assetsCache.ContainsKey(bundleName) == false)
        {
            _assetsCache.Add(bundleName, new Dictionary<string, UnityEngine.Object>());
        }

        // The key joins the type's full name and the path, e.g. UnityEngine.TextAsset followed by
        // Assets/SettingsBundles/a.xml, so one path requested as two types is cached twice.
        string assetKey =  typeof(T) + fullPath;
        if (_assetsCache[bundleName].ContainsKey(assetKey) == false)
        {
            T asset = null;
            if (IsBundlesDisabled())
            {
            }
            else
            {
                // Yields null, after logging, when the bundle is not loaded or lacks the asset;
                // that null is cached below, so the asset is not looked up again until the bundle
                // is unloaded.
                asset = LoadAssetFromBundle<T>(bundleName, fullPath);
            }

            // With caching off, a freshly loaded asset is returned without being stored, but an
            // asset already in the cache is still returned from it.
            if (useAssetCache == false)
            {
                return asset;
            }
            _assetsCache[bundleName].Add(assetKey, asset);
        }

        return _assetsCache[bundleName][assetKey] as T;
    }

    /// <summary>
    /// Works like GetBundleAsset but loads by bare asset name, and a missing bundle throws from
    /// LoadAssetFromBundleByName instead of returning null.
    /// </summary>
    public T GetBundleAssetByName<T>(string bundleName, string assetName, bool useAssetCache = true) where T : UnityEngine.Object
    {
        if (_assetsCache.ContainsKey(bundleName) == false)
        {
            _assetsCache.Add(bundleName, new Dictionary<string, UnityEngine.Object>());
        }

        string assetKey =  typeof(T) + assetName;
        if (_assetsCache[bundleName].ContainsKey(assetKey) == false)
        {
            T asset = null;
            if (IsBundlesDisabled())
            {
            }
            else
            {
                asset = LoadAssetFromBundleByName<T>(bundleName, assetName);
            }

            if (useAssetCache == false)
            {
                return asset;
            }
            _assetsCache[bundleName].Add(assetKey, asset);
        }

        return _assetsCache[bundleName][assetKey] as T;
    }

    public bool IsAssetBundleLoaded(string bundleName)
    {
        // True whenever the bundle is in the static table, whether this instance or an earlier one
        // loaded it.
        return IsBundlesDisabled() || _bundlesCache.ContainsKey(bundleName);
    }

    public void LoadAssetBundle(string bundleName, bool necessaryLoad = true)
    {
        // Starts a load only when the bundle is neither loaded nor in flight; otherwise the call
        // does nothing.
        if (_bundlesCache.ContainsKey(bundleName) == false && _bundlesLoadingWWW.ContainsKey(bundleName) == false)
        {
            StartCoroutine(LoadAssetBundleWWW(bundleName, necessaryLoad, null));
        }
    }

    public void LoadAssetBundleWithCallback(string bundleName, bool necessaryLoad, Action callback)
    {
        // A loaded bundle gets its callback at once, but a call made while the same bundle is
        // still loading neither starts a load nor invokes the callback.
        if (_bundlesCache.ContainsKey(bundleName) == false && _bundlesLoadingWWW.ContainsKey(bundleName) == false)
        {
            StartCoroutine(LoadAssetBundleWWW(bundleName, necessaryLoad, callback));
        }
        else if (_bundlesCache.ContainsKey(bundleName) == true)
        {
            EventHelper.SafeCall(callback);
        }
    }

    public void UnloadAssetBundle(string bundleName, bool unloadAllLoadedObjects = false)
    {
        if (_bundlesCache.ContainsKey(bundleName))
        {
            // Cached assets go first so none of them is returned once the bundle is gone;
            // Unload(false) keeps already loaded objects unless unloadAllLoadedObjects is set, and
            // UnloadUnusedAssets then frees what nothing references.
            _assetsCache.Remove(bundleName);
            _bundlesCache[bundleName].Bundle.Unload(unloadAllLoadedObjects);
            _bundlesCache.Remove(bundleName);
            Resources.UnloadUnusedAssets();
        }
    }

    public bool IsBundleCached(string bundleName)
    {
        // UseCacheToDownload only checks that a bundle list exists; past it, Unity's cache is
        // asked for the bundle's URL at its full version, and GetBundleURL throws for a bundle not
        // in the list.
        if (!UseCacheToDownload(bundleName))
        {
            return false;
        }

        string bundleUrl = GetBundleURL(bundleName);
        int bundleFullVersion = GetBundleFullVersion(bundleName);
        return Caching.ready && Caching.IsVersionCached(bundleUrl, bundleFullVersion);
    }

    public float GetBundleLoadingProgress(string bundleName)
    {
        // Returns 1 once loaded, the live download fraction while in flight, and 0 otherwise,
        // including after a failed load.
        if (IsAssetBundleLoaded(bundleName))
        {
            return 1f;
        }
        if (_bundlesLoadingWWW.ContainsKey(bundleName))
        {
            return _bundlesLoadingWWW[bundleName].GetProgress();
        }
        return 0f;
    }

    public int GetBundleFullVersion(string bundleName)
    {
        // The dictionary indexer throws KeyNotFoundException when the active list has no such
        // bundle.
        return _serverBundles[bundleName].fullVersion;
    }

    public void AddBundleParams(BundleParams bp)
    {
        // Existing entries win: a second BundleParams with the same name is ignored.
        if (!_serverBundles.ContainsKey(bp.name))
        {
            _serverBundles.Add(bp.name, bp);
        }
    }

    public bool IsServerContainsBundle(string bundleName)
    {
        return _serverBundles.ContainsKey(bundleName);
    }

    public BundleParams GetServerBundleParams(string bundleName)
    {
        return _serverBundles[bundleName];
    }

    public AssetBundlesVariant GetAssetBundleVariant()
    {
        return _variant;
    }

    private AssetBundlesVariant CalculateAssetBundleVariant()
    {
        return AssetBundlesVariant.GraphicsHD;
    }

    public string AppendVariantName(string bundleName)
    {
        // Names matched by _ignorePostfixRegex keep their name; all others get the HD postfix from
        // game settings, whatever _variant is.
        if (_ignorePostfixRegex.IsMatch(bundleName))
        {
            return bundleName;
        }

        string postFix = ResourceManager.GetGameSettings().BundlesPostfixHD;
        return string.Format("{0}{1}", bundleName, postFix);
    }

    private IEnumerator LoadAssetBundleWWW(string bundleName, bool necessaryLoad, Action callback)
    {
        // Loading goes through Unity's cache, so nothing is requested before the cache reports
        // ready.
        while (!Caching.ready)
        {
            yield return null;
        }

        // Wait for a cache to be ready.

        if (_bundlesCache.ContainsKey(bundleName) || _bundlesLoadingWWW.ContainsKey(bundleName))
        {
            // The dictionaries are rechecked after waiting because another load of this bundle may
            // have started or finished meanwhile.
            yield break;
        }

        // Applies the configured expiration delay to Unity's cache before each load.
        Caching.expirationDelay = ResourceManager.GetGeneralSettings().cacheExpirationDelay;



		if ( ResourceManager.GetGeneralSettings().DebugMode )
			Debug.Log("Load Asset Bundle " + bundleName);

        string bundleURL = GetBundleURL(bundleName);
        int bundleVersion = GetBundleFullVersion(bundleName);
        var streamingFilePath = string.Format("{0}/{1}/{2}", Application.streamingAssetsPath, "AssetBundles", bundleName);

        uint crc = GetBundleCRC(bundleName);

        // The StreamingAssets copy is used only when the streaming list records the same CRC as
        // the active list; any difference sends the load to the server URL.
        var isExistsInStreaming = StreamingBundlesStorage.EqualCRC(bundleName, crc);

        if (isExistsInStreaming)
        {
            // Passing the CRC makes Unity check the local file against it; the entry is registered
            // before yielding so duplicate loads and progress queries see it.
            using (var w = UnityWebRequest.GetAssetBundle(streamingFilePath, (uint)bundleVersion, crc))
            {
                _bundlesLoadingWWW[bundleName] = new RequestData(w, null);
                yield return w.SendWebRequest();

                AssetBundle bundle = null;
                if (string.IsNullOrEmpty(w.error))
                {
                    bundle = DownloadHandlerAssetBundle.GetContent(w);
                }
                // On error or empty content the entry is removed and the coroutine ends without
                // queuing a retry, raising OnAssetBundleLoad or calling the callback.
                if (bundle == null)
                {
                    _bundlesLoadingWWW.Remove(bundleName);
                    yield break;
                }

                Debug.Log("Download from streamingAssetsPath " + bundleName);

                if (ResourceManager.GetGeneralSettings().DebugMode )
                    Debug.Log("Finish load Asset Bundle " + bundleName);

                // The bundle is stored before the event and callback so their handlers can already
                // read assets from it.
                _bundlesCache.Add(bundleName, new AssetBundleCached { Bundle = bundle, Version = bundleVersion });
                _bundlesLoadingWWW.Remove(bundleName);
                EventHelper.SafeCall(OnAssetBundleLoad, bundleName);
                EventHelper.SafeCall(callback);
            }
        }
        else
        {
            // CRC 0 makes Unity skip the CRC check; the bundle is cached under its URL and full
            // version, so an unchanged version can come from the cache.
            using (var w = UnityWebRequest.GetAssetBundle(bundleURL, (uint)bundleVersion, 0))
            {
                var timeOutError = false;
                var asyncOperation = w.SendWebRequest();
                // Registered with a null operation, so progress is read from the request's
                // download progress.
                _bundlesLoadingWWW[bundleName] = new RequestData(w, null);

                // Waits one frame before reading responseCode for the comparison below.
                yield return new WaitForEndOfFrame();

                if (ResourceManager.GetGeneralSettings().DebugMode)
                    Debug.Log(bundleName + " " + w.responseCode);

                if (w.responseCode != CACHE_DOWNLOAD_RESPONCE_CODE)
                {
                    Int32 frameCount = 0;
                    var oldProgress = 0f;
                    var loadTime = 0f;
                    while (asyncOperation.isDone == false)
                    {
                        yield return new WaitForEndOfFrame();
                        loadTime += Time.unscaledDeltaTime;
                        ++frameCount;

                        // Every 30 unscaled seconds progress is compared with the last window:
                        // 0.40 then 0.40 with more than 5 frames is a timeout, 0.40 then 0.55
                        // starts a new window; the frame minimum keeps a window filled by only a
                        // few long frames from counting.
                        if (loadTime >= CHECK_TIMEOUT_TIME)
                        {
                            var newProgress = w.downloadProgress;
                            var progressDelata = newProgress - oldProgress;
                            if (progressDelata <= Mathf.Epsilon && frameCount > MIN_FRAME_COUNT)
                            {
                                timeOutError = true;
                                break;
                            }

                            loadTime = 0f;
                            oldProgress = newProgress;
                            frameCount = 0;
                        }
                    }
                }

                // Network, HTTP and stall failures all end the coroutine here without storing the
                // bundle or calling the callback.
                if (w.isNetworkError || w.isHttpError || timeOutError)
                {
                    _bundlesLoadingWWW.Remove(bundleName);

                    // Only necessary loads whose response code is not -100 are queued for retry
                    // and open the lost-connection popup, whose retry action is
                    // TryReloadFailesBundles.
                    if (necessaryLoad && w.responseCode != -100)
                    {
                        // A bundle is listed once however often it fails.
                        if (!_bundlesLoadFailed.Contains(bundleName))
                        {
                            _bundlesLoadFailed.Add(bundleName);
                        }
                        var windowCallback = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
                        windowCallback.OpenPopupCheckConnection(TryReloadFailesBundles);
                    }
                    if (ResourceManager.GetGeneralSettings().DebugMode)
                        Debug.LogException(new Exception(string.Format("WWW download {0} had an error: {1}, {2}", bundleName, w.error, w.responseCode)));
                    yield break;
                }

                Debug.Log("Download from server " + bundleName);

                var bundle = DownloadHandlerAssetBundle.GetContent(w);

                if (ResourceManager.GetGeneralSettings().DebugMode )
                    Debug.Log("Finish load Asset Bundle " + bundleName);

                _bundlesCache.Add(bundleName, new AssetBundleCached { Bundle = bundle, Version = bundleVersion });

                _bundlesLoadingWWW.Remove(bundleName);
                EventHelper.SafeCall(OnAssetBundleLoad, bundleName);
                EventHelper.SafeCall(callback);
            }
        }
    }

    private void TryReloadFailesBundles(PopupCallbackParameters obj)
    {
        // The list is copied and cleared before reloading so bundles that fail again are queued
        // afresh for the next popup; each retry runs as a necessary load.
        var filedBundles = new List<string>(_bundlesLoadFailed);
        _bundlesLoadFailed.Clear();

        foreach (var bundleName in filedBundles)
        {
            LoadAssetBundle(bundleName);
        }
    }

    private void UnloadAssetBundles()
    {
        foreach (var bundledCached in _bundlesCache)
        {
            // Unload(false) releases each bundle but keeps objects already loaded from it.
            bundledCached.Value.Bundle.Unload(false);
        }
        _bundlesCache.Clear();
    }

    private T LoadAssetFromBundle<T>(string bundleName, string path) where T : UnityEngine.Object
    {
        try
        {
            // A bundle missing from the table throws KeyNotFoundException here, which is logged
            // and turned into null; a missing asset yields null from LoadAsset.
            AssetBundleCached cachedBundle = _bundlesCache[bundleName];
            return cachedBundle.Bundle.LoadAsset<T>(path);
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
            return null;
        }
    }
 
    public bool IsBundlesDisabled()
    {
        return false;
    }

    private bool UseCacheToDownload(string bundleName)
    {
        return _serverBundles != null;
    }

    private T LoadAssetFromBundleByName<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        try
        {
            // Unlike LoadAssetFromBundle, failures are rethrown with the bundle name as message
            // and the original as inner exception.
            AssetBundleCached cachedBundle = _bundlesCache[bundleName];
            return cachedBundle.Bundle.LoadAsset<T>(assetName);
        }
        catch (Exception ex)
        {
			throw new Exception(bundleName, ex);
        }
    }

    private string GetBundleURL(string bundleName)
    {
        // The URL, CRC and version helpers all rethrow a missing entry as an Exception whose
        // message is the bundle name.
        try
        {
            BundleParams bundle = _serverBundles[bundleName];
            return bundle.fileName;
        }
        catch (Exception ex)
        {
			throw new Exception(bundleName, ex);
        }
    }

    private uint GetBundleCRC(string bundleName)
    {
        try
        {
            var bundle = _serverBundles[bundleName];
            return bundle.crc;
        }
        catch (Exception ex)
        {
            throw new Exception(bundleName, ex);
        }
    }

    private int GetBundleVersion(string bundleName)
    {
        try
        {
            var bundle = _serverBundles[bundleName];
            return bundle.version;
        }
        catch (Exception ex)
        {
            throw new Exception(bundleName, ex);
        }
    }

    public int GetBundleSize(string bandleName)
    {
        // Reads filesize from the active bundle list; a missing bundle throws from the dictionary
        // lookup.
        return GetServerBundleParams(bandleName).filesize;
    }

    public void ClearBundleParams()
    {
        // Clears only the dictionary _serverBundles selects at this moment, e.g. the server list
        // when it is loaded.
        _serverBundles.Clear();
    }
}
