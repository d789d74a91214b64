using Match3Engine;
using Products;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FairyTale
{
    /// <summary>
    /// Event config asset; holds the page list, per-page rewards and life settings, and is the
    /// store that FairyTaleLives reads from and writes to.
    /// </summary>
    [CreateAssetMenu(menuName = "SpecialEvent/FairyTaleEventItem")]
    public class FairyTaleEventItem : SpecialEventItem
    {
        /// <summary>
        /// Pages whose match3 key equals this value carry no level progress and are left out of
        /// Match3LevelCount.
        /// </summary>
        public string LAST_PAGE_KEY = "LastPage";

        public string mainPopupId;
        public string livesPopupId;
        public string rewardPopupId;
        
        /// <summary>
        /// Indexed by finished page count minus one, so it needs at least one entry per page that
        /// can be finished.
        /// </summary>
        public List<ProductsPackWithLevel> rewards;
        
        public int lives;

        public List<Page> pages;
        
        [SerializeField]
        private int m_MaxLives;
        [SerializeField]
        private int m_RefillLivesTime;
        
        /// <summary>
        /// Unix seconds of the moment lives reached zero; written by FairyTaleLives and saved with
        /// the event.
        /// </summary>
        public int lastFailTime;

        /// <summary>
        /// Last time the server reported; keeps its previous value when a request fails, so page
        /// unlocking never moves on an unreliable clock.
        /// </summary>
        private int m_ServerTime;
        
        #region Public properties

        // Life count in this event is separate from other eg for match3 game.
        public int Lives => MonoSingleton<GameController>.Instance.GetLivesAmount<FairyTaleLives>();
        
        // Current page index
        public int CurrentPageIndex { get; private set; }
        
        // Used to manage reward showing.
        public int PrevFinishedPagesCount { get; private set; }
        public bool IsLastPage => CurrentPageIndex == pages.Count - 1;
        
        // Config
        public int MaxAvailablePageIndex
        {
            // Day-based unlock: day 1 of the event opens index 0, day 2 opens index 1, and so on,
            // capped at the last page.
            get
            {
                // if we're on penutiltimate page return last one. That way player will never "miss" awesome last page.
                if (CurrentPageIndex >= pages.Count - 2)
                {
                    return pages.Count - 1;
                }

                // The Day of a DateTime built from the elapsed seconds is the day of the month
                // counted from the epoch, so it is 1 on the first day and only counts correctly
                // for spans under a month.
                int dayNumber;
                if (ResourceManager.GetGeneralSettings().DebugMode || 
                    ResourceManager.GetGameSettings().IsTest)
                {
                    dayNumber = DateTimeUtils.UnixTimeToDateTime(DateTimeUtils.GetCurrentTime() - StartDate).Day;
                }
                else
                {
                    dayNumber = DateTimeUtils.UnixTimeToDateTime(m_ServerTime - StartDate).Day;
                }
                // Example with 5 pages: on day 3 this returns 2; on day 5 or later it returns 4.
                return dayNumber >= pages.Count ? pages.Count - 1 : dayNumber - 1;
            }
        }
        
        // Seconds to next page
        public int TimeToNextAvailablePage
        {
            get
            {
                // Start of the day that unlocks the next page; the result can be negative or large
                // on the final page, since MaxAvailablePageIndex + 1 is then past the end.
                int nextStartTime = StartDate + (MaxAvailablePageIndex + 1) * DateTimeUtils.k_SecondsInDay;
                return nextStartTime - DateTimeUtils.GetCurrentTime();
            }
        }
        
        // If page is completed, and available
        public bool NextPageAvailable => CurrentPageIndex + 1 <= MaxAvailablePageIndex && pages[CurrentPageIndex].IsMatch3Completed();
        public Page CurrentPage => pages[CurrentPageIndex];
        
        /// <summary>
        /// Sums only pages whose key is not the last page key; a page whose match3Data is null
        /// would throw here.
        /// </summary>
        public int Match3LevelCount => pages.Aggregate(0, (current, page) => 
            !string.Equals(page.match3Data.key, LAST_PAGE_KEY) ? current += page.MaxMatch3Level : current);
        

        public int CurrentMatch3Level
        {
            get
            {
                // add all complete pages last level plus progress in current page
                int score = 0;
                // skip two last pages, those with key == "LastPage", they don't have match3Datas 
                // and do not hold any progress for completing event so do not count it
                for (int i = 0; i < pages.Count - 2; i++)
                {
                    if (pages[i].IsMatch3Completed())
                    {
                        score += pages[i].MaxMatch3Level;
                    }
                    else if (i == CurrentPageIndex)
                    {
                        // Level starts at 1, so a fresh current page already adds 1 to the total.
                        score += pages[i].Match3DataSettings.level;
                        break;
                    }
                }
                return score;
            }
        }

        /// Number of finished pages. 
        public int FinishedPagesCount
        {
            get
            {
                int counter = 0;
                // lastPage isn't "finished" per se, so do not count it add it later if needed
                for (int i = 0; i <= pages.Count - 2; i++)
                {
                    if (pages[i].IsMatch3Completed())
                        counter++;
                    else
                        break;
                }

                return counter;
            }
        }

        public int MaxLives => m_MaxLives;
        public int RefillLivesTime => m_RefillLivesTime;
        
        #endregion
        
        // update server time
        private void UpdateServerTime()
        {
            int serverTime;
            // Uses the out value only on success, so a failed request leaves the stored time
            // unchanged.
            var isSuccess = GameServer.Instance.GetReliableServerTime(out serverTime);
            if (isSuccess)
            {
                m_ServerTime = serverTime;
            }
        }

        public UIPopupWindow GetFairyTaleMainPopup()
        {
            var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UISpecialEventPopup>(mainPopupId);
            popup.Init(this);
            return popup;
        }

        public override UIPopupWindow GetSpecialEventPopup()
        {
            var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UISpecialEventPopup>(popupName);
            popup.Init(this);
            (popup as UIFairyTaleStartPopup).SetupAsEventStartPopup();
            return popup;
        }

        public override void OpenEventInfoPopup(Action<PopupCallbackParameters> callback = null)
        {
            var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIFairyTaleStartPopup>(popupName);
            popup.Init(this);
            popup.OpenAsInfoPopup(callback);
        }

        public override T GetFinishPopup<T>()
        {
            // Unlike the other popup getters this one does not call Init, so the popup keeps the
            // event from its last Init.
            var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIFairyTaleStartPopup>(popupName);
            popup.SetupAsEventEndPopup();
            return popup as T;
        }

        public bool IsMatchCompatible => pages.FindIndex(x => x.match3Data.key.Equals(Match3Engine.LevelLoadController.LevelKey)) != -1;

        public void OnLevelFail()
        {
            // A failure sends the current page back to level 1; earlier pages keep their progress.
            RestartMatch3Line();
        }

        /// Called on game load, that way lives correctly and show
        /// and minus happens in background, not via parade of interfaces.
        private void LevelFailOnLoad()
        {
            // Takes the heart that a level left unfinished before the app closed would otherwise
            // have taken.
            MonoSingleton<GameController>.Instance.TrySubstractHeart<FairyTaleLives>();
            RestartMatch3Line();
        }

        // sets line current progress to initial value
        private void RestartMatch3Line()
        {
            pages[CurrentPageIndex].Match3DataSettings.level = 1;
        }
        
        // sets all lines current progress to initial value
        private void ResetEventMatch3Progress()
        {
            for (var i = 0; i < pages.Count; i++)
            {
               pages[i].Match3DataSettings.level = 1;
            }
        }
        
        // we do it step by step
        public void OpenNextPage()
        {
            // Moves only one page per call, and only when the current page is complete and the
            // next one is unlocked by day.
            if (CurrentPageIndex < pages.Count - 1 && NextPageAvailable)
                CurrentPageIndex += 1;
        }

        #region Overrides of SpecialEventItem
        
        public override void Init()
        {
            base.Init();
            // Server time has to be fresh before any page-unlock check.
            UpdateServerTime();
            if (!IsEventEnd())
            {
                // Lives are registered only while the event runs, so FairyTaleLives is never built
                // for an ended event.
                MonoSingleton<GameController>.Instance.AddLivesToCollection<FairyTaleLives>();
            }
        }

        /// <summary>
        /// Order matters: lives have to be in the collection before RefillHearts can fill them.
        /// </summary>
        public override void StartEvent()
        {
            // subscribe this event object to the game itself
            base.StartEvent();
            // subscribe lives collection presence
            MonoSingleton<GameController>.Instance.AddLivesToCollection<FairyTaleLives>();
            // refill lives on start event
            MonoSingleton<GameController>.Instance.RefillHearts<FairyTaleLives>();
            // reset match3 progress of the event
            ResetEventMatch3Progress();
            PrevFinishedPagesCount = FinishedPagesCount;
        }

        public override void UpdateEvent()
        {
            base.UpdateEvent();
            UpdateServerTime();

            var finishedPagesCount = FinishedPagesCount;
            // Shows a reward whenever the count changes; since the count only grows, each finished
            // page is rewarded once. Load sets the previous count, so a restart does not show the
            // same reward again.
            if (PrevFinishedPagesCount != finishedPagesCount)
            {
                TryShowReward();
                PrevFinishedPagesCount = finishedPagesCount;
            }
        }

        public override void Save(EventData.SEvent sEventData)
        {
            base.Save(sEventData);
            var sfFariTaleEvent = (EventData.SFairyTaleEvent)sEventData;
            sfFariTaleEvent.lives = lives;
            sfFariTaleEvent.page = CurrentPageIndex;
            sfFariTaleEvent.serverTime = m_ServerTime;
            sfFariTaleEvent.lastFailTime = lastFailTime;
        }

        public override void Load(EventData.SEvent sEventData)
        {
            base.Load(sEventData);
            var sfFariTaleEvent = (EventData.SFairyTaleEvent)sEventData;
            lives = sfFariTaleEvent.lives;
            // Saved index is used without a range check; pages must not shrink between saves.
            CurrentPageIndex = sfFariTaleEvent.page;
            PrevFinishedPagesCount = FinishedPagesCount;
            m_ServerTime = sfFariTaleEvent.serverTime;
            lastFailTime = sfFariTaleEvent.lastFailTime;
            // A level that was started and never finished is treated as failed.
            if (MonoSingleton<GameController>.Instance.IsMatch3LevelWasStarted() && !IsEventEnd() && !IsEventEndBase())
            {
                // starting game and did not finished it, but used heart accidentally
                var mk = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.mk;
                for (int i = 0; i < pages.Count; i++)
                {
                    if (mk == pages[i].match3Data.key && pages[i].match3Data.type == Match3Type.Event)
                    {
                        // log lose sent in flow, but still set it here too
                        // because program flow may become changed
                        MonoSingleton<GameController>.Instance.DoMatch3LevelWasStarted();
                        // Runs later, once FairyTaleLives exists in the collection, so the heart
                        // is taken from the event's lives.
                        InvokeHelper.Invoke(LevelFailOnLoad, 
                            new WaitUntil(() => MonoSingleton<GameController>.Instance.GetLivesFromCollection<FairyTaleLives>() != null ));
                        break;
                    }
                }
            }
        }

        protected override EventData.SEvent CreateNewSaveData()
        {
            return new EventData.SFairyTaleEvent();
        }
        
        public override void EndEvent()
        {
            // Unregistered before base teardown, so the lives object stops reading an ended event.
            MonoSingleton<GameController>.Instance.RemoveLivesFromCollection<FairyTaleLives>();
            base.EndEvent();
        }

        private void TryShowReward()
        {
            var rewardPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>(rewardPopupId);
            // Called only when the finished count changes; a count of zero gives index -1 and
            // throws.
            rewardPopup.GiftsPack = this.rewards[this.FinishedPagesCount - 1];
            rewardPopup.OpenWindow();
        }
        
        #endregion
    }
}
