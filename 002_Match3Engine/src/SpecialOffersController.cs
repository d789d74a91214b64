/*
 * Keeps the client's set of special offers and segments, loaded from the server and shown as
 * popups, bank entries and game-screen notifications. Loading starts in the constructor and again
 * on each server update check. OnGotSpecialOffers parses the reply in AddOffersByJson, rebuilds
 * the timed and combined views, and reinitializes payments when the set of offer ids changes.
 * Display runs through the emerging queue: Subscribe enqueues the controller, Play runs
 * StartUpdateOffers, and PlayFinished hands control back. Most queries pick offers by sorting
 * ascending by Priority and taking the last entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Server;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpecialOffersController : IEmerging
{
    /// <summary>
    /// Offers from the last load whose id set differed from the one before; HasDifference compares
    /// against it.
    /// </summary>
    private Dictionary<string, SpecialOffer> _prevSpecialOffers;
    private Dictionary<string, SpecialOffer> _specialOffers;
    private bool _isOfferShownOnDefaultLocation;
    private Dictionary<string, OfferSegment> _segments;
    private List<SpecialOffer> _prevBankOffers;
    private List<SpecialOffer> _bankOffers;
    /// <summary>
    /// Deferred query over the values of the dictionary current when FindTimedOffers ran, so its
    /// filter is evaluated again on every enumeration.
    /// </summary>
    private IEnumerable<SpecialOffer> _timedOffers;
    private IEnumerable<SpecialOffer> _combinedOffers;
    /// <summary>
    /// Reused by GetActiveSegments, so each call clears the list returned by the previous call.
    /// </summary>
    private readonly List<OfferSegment> currentSegments = new List<OfferSegment>();
    private readonly List<string> offerIds = new List<string>();
    private bool _isInitialized;
    private bool _isInitializing;

    public bool IsOfferAvailable { get; set; }
    public bool IsForceOpen { get; set; }

    /// <summary>
    /// Fetches straight away and re-fetches and re-subscribes whenever GameServer raises
    /// OnCheckServerUpdate.
    /// </summary>
    public SpecialOffersController()
    {
        OnInternetAvailableGetSpecialOffers();
        GameServer.Instance.OnCheckServerUpdate += OnInternetAvailableGetSpecialOffers;
        GameServer.Instance.OnCheckServerUpdate += UpdateSpecialOfferNotificationOnDefaultLocation;
    }

    public int Priority
    {
        get { return 300; }
    }

    public void GetSpecialOffersFromServer()
    {
        MonoSingleton<Server>.Instance.GetSpecialOffers(OnGotSpecialOffers);
    }

    public SpecialOffer GetByKey(string key)
    {
        // Throws KeyNotFoundException for an unknown key, and fails as well before the first
        // successful load, so callers check HasByKey first.
        return _specialOffers[key];
    }

    public OfferSegment GetSegmentById(string id)
    {
        // Unlike HasByKey, this has no null check, so it needs a completed load.
        return _segments.ContainsKey(id) ? _segments[id] : null;
    }

    public bool HasByKey(string key)
    {
        if (_specialOffers == null)
        {
            return false;
        }
        return _specialOffers.ContainsKey(key);
    }

    public void UpdateSpecialOfferNotificationOnDefaultLocation()
    {
        Subscribe();
    }

    #region Specialoffers

    private void StartUpdateOffers()
    {
        TryShowRandomSpecialOfferOnLocation();

        bool isNotificationShowing = ShowSpecialOfferNotificationOnLocation();
        	
        if (!isNotificationShowing)
        {
            UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameWindow != null)
            {
                gameWindow.notificationsPanel.saleNotificationContainer.HideNotification();
            }
        }

        PlayFinished();
    }

    public void ShowRandomSpecialOffer(SpecialOfferLocation location)
    {
        // Null until a successful load, so nothing is shown before then.
        if (_specialOffers == null)
        {
            return;
        }
        List<SpecialOffer> offers = GetOfferWithHighestPriority(location);
        if (offers != null && offers.Count >= 1)
        {
            // The list is sorted ascending by priority, so the last entry has the highest
            // priority.
            ShowSpecialOffer(offers[offers.Count - 1]);
        }
    }

    public bool ShowSpecialOffer(SpecialOfferLocation location, bool isAutoOpened = true)
    {
        if (_specialOffers == null)
        {
            return false;
        }
        // Picks the first available offer in dictionary order, not the highest-priority one.
        SpecialOffer offer = _specialOffers.Values.FirstOrDefault(x => x.IsAvailableOnLocation(location));
        return offer != null && ShowSpecialOffer(offer, isAutoOpened);
    }

    public bool ShowSpecialOffer(SpecialOffer offer, bool isAutoOpened = true)
    {
        // Set before the asset check, so the flag changes even when no popup is shown.
        IsForceOpen = isAutoOpened;
        SpecialOfferSO so = offer.OfferSO;

        if (so)
        {
            so.ShowPopup(offer);

            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                // The shared list is cleared so each analytics event carries only this offer's
                // ids; a combined offer reports one id per mini-pack instead of its own id.
                offerIds.Clear();
                if (offer is CombinedSpecialOffer)
                {
                    foreach (SpecialOfferMiniPack isOpt in ((CombinedSpecialOffer)offer).miniPacks)
                    {
                        offerIds.Add(isOpt.Id);
                    }
                }
                else
                {
                    offerIds.Add(offer.Id);
                }

                MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.offerShowUpData.SetData(offerIds,
                    offer.GetSecondsLeft(), isAutoOpened);
                MonoSingleton<AnalyticsController>.Instance.OfferShowUp();
            }

            // Free game-money offers are shown but not recorded as timed or viewed in the purchase
            // history.
            if (offer.CurrencyType == CurrencyType.GameMoney && (offer as GameSpecialOffer).Price == 0)
            {
                return true;
            }

            MonoSingleton<StorageController>.Instance.IAPHistory.AddOfferTimed(offer);
            MonoSingleton<StorageController>.Instance.IAPHistory.AddOfferView(offer);
            return true;
        }

        return false;
    }

    public void InitBankOffers(SpecialOfferLocation location)
    {
        if (_specialOffers == null)
        {
            return;
        }
        // The LINQ orderby is stable, so offers with equal priority keep their dictionary order.
        IOrderedEnumerable<SpecialOffer> clusters = from x in _specialOffers.Values
            where x.IsAvailableOnLocation(location)
            orderby x.Priority descending
            select x;

        _bankOffers = new List<SpecialOffer>();
        foreach (SpecialOffer offer in clusters)
        {
            SpecialOfferSO so = GetSpecialOfferSO(offer);
            if (so)
            {
                // Only offers whose asset loaded are added to the bank and remembered in
                // _bankOffers.
                so.AddToBank(offer);
                _bankOffers.Add(offer);
            }
        }
    }

    public StoreSpecialOffer GetBankSpecialOffer(string originalProductKey)
    {
        if (_specialOffers == null)
        {
            return null;
        }
        // Returns the first store offer that replaces originalProductKey and is available in the
        // bank, or null.
        return _specialOffers.Values.FirstOrDefault(delegate(SpecialOffer x)
        {
            return IsSpecialOfferForBankPopup(x, originalProductKey);
        }) as StoreSpecialOffer;
    }

    public IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts()
    {
        if (_specialOffers == null)
        {
            yield break;
        }

        foreach (SpecialOffer specialOffer in _specialOffers.Values)
        {
            // An offer that is both a store offer and a combined offer yields itself and then its
            // store mini-packs.
            if (specialOffer is StoreSpecialOffer storeSpecialOffer)
            {
                yield return storeSpecialOffer;
            }

            if (!(specialOffer is CombinedSpecialOffer groupSpecialOffer))
            {
                continue;
            }

            foreach (SpecialOfferMiniPack miniPack in groupSpecialOffer.miniPacks)
            {
                if (miniPack is StoreSpecialOfferMiniPack offerMiniPack)
                {
                    yield return offerMiniPack;
                }
            }
        }
    }

    public List<OfferSegment> GetActiveSegments()
    {
        currentSegments.Clear();

        if (_segments == null)
        {
            return currentSegments;
        }

        foreach (KeyValuePair<string, OfferSegment> segment in _segments)
        {
            // IsActive is asked again on every call, so the result reflects the segment state at
            // call time.
            if (segment.Value.IsActive())
            {
                currentSegments.Add(segment.Value);
            }
        }

        return currentSegments;
    }

    public int GetTimeToEnd()
    {
        if (_specialOffers == null)
        {
            return -1;
        }
        int result = -1;
        // Only timed offers available in the game location count, and the highest-priority one
        // sets the time.
        List<SpecialOffer> so = GetOfferWithHighestPriority(SpecialOfferLocation.Game,
            (SpecialOffer x) => x.IsTimedOffer() && x.IsAvailableOnLocation(SpecialOfferLocation.Game));
        if (so.Count > 0)
        {
            // The result is EndTime minus the current time from DateTimeUtils, and -1 means no
            // offer.
            result = !IsOfferAvailable ? -1 : so[so.Count - 1].EndTime - DateTimeUtils.GetCurrentTime();
        }
        return result;
    }

    public IEnumerable<ISpecialOfferProduct> GetProductsByLocation(SpecialOfferLocation location)
    {
        if (_specialOffers == null)
        {
            yield break;
        }

        foreach (SpecialOffer specialOffer in _specialOffers.Values)
        {
            if (!specialOffer.IsAvailableOnLocation(location))
            {
                continue;
            }

            // Store offers are yielded only when their LocationFlags equal the queried location
            // exactly, while store mini-packs of combined offers need only IsAvailableOnLocation.
            if (specialOffer.LocationFlags == location)
            {
                if (specialOffer is StoreSpecialOffer storeSpecialOffer)
                {
                    yield return storeSpecialOffer;
                }
            }

            if (!(specialOffer is CombinedSpecialOffer groupSpecialOffer))
            {
                continue;
            }

            foreach (SpecialOfferMiniPack miniPack in groupSpecialOffer.miniPacks)
            {
                if (miniPack is StoreSpecialOfferMiniPack offerMiniPack)
                {
                    yield return offerMiniPack;
                }
            }
        }
    }

    #endregion

    public SpecialOfferSO GetSpecialOfferSO(SpecialOffer offer)
    {
        // Looks the asset up by the offer's AssetName in the "uibundle" bundle and returns a falsy
        // value when none is loaded, which callers test before use.
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<SpecialOfferSO>("uibundle",
            offer.AssetName, true);
    }

    public void ReportSpecialOfferWindowStateChange(bool isOpen)
    {
        _isOfferShownOnDefaultLocation = isOpen;

        // When the window closes, the controller is enqueued again so notifications are refreshed.
        if (!isOpen)
        {
            UpdateSpecialOfferNotificationOnDefaultLocation();
        }
    }

    public void UpdateTimedOffers()
    {
        if (_timedOffers != null)
        {
            foreach (SpecialOffer offer in _timedOffers)
            {
                // Meant to be polled; each offer that expires re-subscribes the controller so its
                // notification is refreshed.
                if (offer.CheckExpiredNow())
                {
                    OnTimedOfferExpired(offer);
                }
            }
        }
    }

    public void UpdateCombinedOffers()
    {
        UpdateOffers(_combinedOffers);
    }

    public void UpdateBankOffers()
    {
        UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");

        // Nothing is refreshed while the bank popup is open.
        if (bankPopup.CurrentState == UIBaseWindow.WindowState.Closed)
        {
            // On the first call there is no earlier list, so the current bank offers also serve as
            // the previous ones.
            if (_prevBankOffers == null)
            {
                _prevBankOffers = _bankOffers;
            }

            bankPopup.OpenInit();
            // Refreshes popups for the offers shown last time, then records the current list for
            // the next call.
            UpdateOffers(_prevBankOffers);
            _prevBankOffers = _bankOffers;
        }
    }

    public void UpdateBankOffersAfterBuy()
    {
        UpdateOffers(_bankOffers);
        UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        bankPopup.OpenInit();
    }

    public void UpdateOffers(IEnumerable<SpecialOffer> offers)
    {
        if (offers != null)
        {
            foreach (SpecialOffer offer in offers)
            {
                SpecialOfferSO so = GetSpecialOfferSO(offer);
                if (so)
                {
                    so.GetSpecialOfferPopup(offer).UpdateElements();
                }
            }
        }
    }

    private void AddOffersByJson(string jsonString)
    {
        UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");

        // A reply that arrives while the bank popup is open is dropped, and the old offers stay in
        // place.
        if (bankPopup.CurrentState != UIBaseWindow.WindowState.Closed)
        {
            return;
        }

        // All three collections are replaced before parsing. If parsing throws, they stay empty or
        // partly filled, and OnGotSpecialOffers only logs the exception.
        _bankOffers = new List<SpecialOffer>();
        _specialOffers = new Dictionary<string, SpecialOffer>();
        _segments = new Dictionary<string, OfferSegment>();
        JSONClass jsonNode = JSON.Parse(jsonString)["data"] as JSONClass;
        JSONNode jsonFilters = jsonNode["segments"];

        for (int j = 0; j < jsonFilters.Count; j++)
        {
            OfferSegment segment = OfferSegment.CreateSegmentByJSON(jsonFilters[j]);
            // Dictionary.Add throws on a repeated segment id, which ends the load at that point.
            _segments.Add(segment.Id, segment);
        }
        
        JSONNode jsonList = jsonNode["list"];

        for (int i = 0; i < jsonList.Count; i++)
        {
            SpecialOffer offer = SpecialOffer.CreateSpecialOfferByJSON(jsonList[i]);
            // Null offers are skipped, and with a repeated id the first offer is kept.
            if (offer != null && !_specialOffers.ContainsKey(offer.Id))
            {
                _specialOffers.Add(offer.Id, offer);
            }
        }

        // The timed and combined views are rebuilt here because they are bound to the new
        // dictionary.
        FindTimedOffers();
        FindCombinedOffers();
        UpdateBankOffers();
    }

    private void OnGotSpecialOffers(bool success, string resp)
    {
        // Cleared on success and failure alike so the next server update check can fetch again.
        _isInitializing = false;
        
        if (success)
        {
            _isInitialized = true;
            try
            {
                AddOffersByJson(resp);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }
        else
        {
            // On failure the earlier offers are kept and the payment system is left alone.
            return;
        }
        
        // A failed parse does not return here, so this still compares whatever _specialOffers
        // holds afterwards.
        if (HasDifference())
        {
            MonoSingleton<IapController>.Instance.ForceInitializePaymentSystem();
            // The snapshot is taken only when ids changed; if they match, the earlier snapshot is
            // kept.
            _prevSpecialOffers = _specialOffers;
        }
    }

    private bool HasDifference()
    {
        // On the first comparison the previous set is empty, so any loaded offer counts as a
        // difference.
        if (_prevSpecialOffers == null)
        {
            _prevSpecialOffers = new Dictionary<string, SpecialOffer>();
        }
        
        // Only ids are compared; offers with the same id but changed content count as equal. For
        // current {a,b} and previous {b,c}, the intersection is {b}, "a" remains in the current
        // set, and the result is true.
        IEnumerable<string> keyIntersection = _specialOffers.Keys.Intersect(_prevSpecialOffers.Keys);

        List<string> currentOffersIntersection = _specialOffers.Keys.Except(keyIntersection).ToList();
        if (currentOffersIntersection.Count > 0)
        {
            return true;
        }
        List<string> prevOffersIntersection = _prevSpecialOffers.Keys.Except(keyIntersection).ToList();
        if (prevOffersIntersection.Count > 0)
        {
            return true;
        }
        
        return false;
    }
    
    private void OnInternetAvailableGetSpecialOffers()
    {
        // Prevents overlapping requests; the flag is set until the server callback runs.
        if (_isInitializing)
        {
            return;
        }
        _isInitializing = true;
        GetSpecialOffersFromServer();
    }

    private bool IsSpecialOfferForBankPopup(SpecialOffer specialOffer, string originalProductKey)
    {
        StoreSpecialOffer storeSpecialOffer = specialOffer as StoreSpecialOffer;
        if (storeSpecialOffer != null)
        {
            return originalProductKey.Equals(storeSpecialOffer.PreviousProductKey) &&
                   storeSpecialOffer.IsAvailableOnLocation(SpecialOfferLocation.Bank);
        }
        return false;
    }

    private bool TryShowRandomSpecialOfferOnLocation()
    {
        if (_specialOffers == null)
        {
            return false;
        }
        string from = "ZooScene";
        Scene activeScene = SceneManager.GetActiveScene();
        // Popups are offered only while the scene named "ZooScene" is active.
        if (!from.Equals(activeScene.name))
        {
            return false;
        }

        UIBankPopup bankWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        IAPHistory iapHistory = MonoSingleton<StorageController>.Instance.IAPHistory;
        List<SpecialOffer> offers = GetOfferWithHighestPriority(SpecialOfferLocation.Game,
            delegate(SpecialOffer x)
            {
                // An offer qualifies if it has not been viewed yet, or if its timed window is
                // still open and the history still has timed offers.
                return !iapHistory.IsOfferViewed(x) ||
                       (iapHistory.IsOfferTimedAvailable(x) && !iapHistory.HasNoTimedOffers);
            });
        if (offers != null && offers.Count >= 1)
        {
            SpecialOfferSO so = GetSpecialOfferSO(offers[offers.Count - 1]);
            bool isRandomOfferOnLocation =
                ShowSpecialOffer(offers[offers.Count - 1]);
            
            return isRandomOfferOnLocation;
        }
        return false;
    }

    private bool ShowSpecialOfferNotificationOnLocation()
    {
        if (_specialOffers == null)
        {
            return false;
        }
        
        string from = "ZooScene";
        Scene activeScene = SceneManager.GetActiveScene();
        if (!from.Equals(activeScene.name))
        {
            return false;
        }

        UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        // Any earlier notification is hidden first, so only the offers chosen now stay visible.
        gameWindow.notificationsPanel.saleNotificationContainer.HideNotification();
        
        bool isNotificationShowing = false;
        List<SpecialOffer> offers = GetOfferWithHighestPriority(SpecialOfferLocation.Game,
            x => x.IsTimedOffer() || (!x.IsShowingHoursPassed() || !x.IsInTimedList()));
        
        // Shows one notification item for each of up to two offers whose asset names a sale
        // notification.
        foreach (SpecialOffer offer in offers)
        {
            SpecialOfferSO so = GetSpecialOfferSO(offer);
            if (so != null && !string.IsNullOrEmpty(so.saleNotificationName))
            {
                so.ShowNotificationItem(offer);
                isNotificationShowing = true;
            }
        }
        return isNotificationShowing;
    }

    /// <summary>
    /// Filters the offers available at a location, sorted ascending by priority, keeps the last two
    /// in ascending order and sets IsOfferAvailable as a side effect. Priorities 1, 5, 3 sort to 1,
    /// 3, 5 and return [3, 5], so offers[Count - 1] is the priority-5 offer.
    /// </summary>
    private List<SpecialOffer> GetOfferWithHighestPriority(SpecialOfferLocation location, Func<SpecialOffer, bool> predicate = null)
    {
        List<SpecialOffer> result = new List<SpecialOffer>();
        List<SpecialOffer> offers = GetOffersWithHighestPriority(location);
        if (offers.Count == 0)
        {
            IsOfferAvailable = false;
            return result;
        }
        if (predicate != null)
        {
            offers = offers.Where(predicate).ToList();
        }
        // Reflects the filtered count, so a predicate that rejects every offer makes
        // IsOfferAvailable false.
        IsOfferAvailable = offers.Count > 0;
        if (offers.Count >= 2)
        {
            result.Add(offers[offers.Count - 2]);
            result.Add(offers[offers.Count - 1]);
            return result;
        }
        if (offers.Count == 1)
        {
            result.Add(offers[offers.Count - 1]);
            return result;
        }
        return result;
    }

    private List<SpecialOffer> GetOffersWithHighestPriority(SpecialOfferLocation location)
    {
        // Uses _specialOffers without a null check, so callers check it first.
        List<SpecialOffer> offers = _specialOffers.Values.Where(delegate(SpecialOffer x)
        {
            return x.IsAvailableOnLocation(location);
        }).ToList<SpecialOffer>();
        // List.Sort is not stable, so the order of offers with equal priority is not fixed.
        offers.Sort((SpecialOffer x, SpecialOffer y) => x.Priority.CompareTo(y.Priority));
        return offers;
    }

    private void FindTimedOffers()
    {
        if (_specialOffers == null)
        {
            return;
        }
        _timedOffers = _specialOffers.Values.Where(delegate(SpecialOffer x)
        {
            return x.IsTimedOffer();
        });
    }

    private void FindCombinedOffers()
    {
        if (_specialOffers == null)
        {
            return;
        }
        _combinedOffers = _specialOffers.Values.Where(delegate(SpecialOffer x)
        {
            return x is CombinedSpecialOffer;
        });
    }

    private IEnumerable<SpecialOffer> GetAdvancedSpecialOffers()
    {
        if (_specialOffers == null)
        {
            return null;
        }

        return _specialOffers.Values.Where(x => x is AdvancedStoreSpecialOffer);
    }

    private void OnTimedOfferExpired(SpecialOffer so)
    {
        UpdateSpecialOfferNotificationOnDefaultLocation();
        Debug.Log("OFFER EXPIRED " + so.Id);
    }

    public void Subscribe()
    {
        // Enqueues the controller with EmergingHandler, and a later Play runs the offer update.
        MonoSingleton<EmergingHandler>.Instance.Add(this);
    }

    public void Play()
    {
        // Runs the popup and notification pass, which ends with PlayFinished.
        StartUpdateOffers();
    }

    public void PlayFinished()
    {
        // Reports completion to EmergingHandler; StartUpdateOffers calls it after its own steps.
        MonoSingleton<EmergingHandler>.Instance.OnPlayFinished(this);
    }
}
