using System;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// One quest of a day or an event pack. It waits until the quests that name it open it, is
    /// offered while Available, is Building from Start (its cutscene plays and its timer, if it has
    /// one, counts down) and ends Complete, opening the quests it names on finish.
    /// </summary>
    public class Quest
    {
        public enum State
        {
            Waiting,
            Available,
            Building,
            Complete
        }

        #region Fields

        public string Id;
        public string Title;
        public string GroupId;
        public State Status = State.Waiting;

        public bool Autostart;
        public bool EventsQuest;

        /// <summary>
        /// Building time in seconds; 0 means the quest builds at once.
        /// </summary>
        public int Duration;

        /// <summary>
        /// Length of the running timer, kept so a restored timer shows its full span.
        /// </summary>
        public int DurationTotal;

        public string TimedBuilding;
        public string SpeedupCharacter;
        public string IconName;
        public string StartCutscene;
        public string FinishCutscene;

        /// <summary>
        /// Price to start: SoftCurrencyType as int, amount.
        /// </summary>
        public Dictionary<int, int> PriceCurrency = new Dictionary<int, int>();

        /// <summary>
        /// Quests opened when this one starts, and when it is completed.
        /// </summary>
        public List<string> QuestsOnStart = new List<string>();
        public List<string> QuestsOnFinish = new List<string>();

        /// <summary>
        /// How many quests open this one; counted by QuestSystem.UpdateQuestsRelations.
        /// </summary>
        public int RequiredQuests;

        public Day ParentDay;

        private BaseQuestPack _parentPack;
        private int _endTime;

        #endregion

        #region Properties

        public bool TimerActive { get; private set; }

        #endregion

        #region Reading

        /// <summary>
        /// Reads one quest element:
        /// &lt;quest id title group autostart eventsquest duration icon speedupcharacter startcutscene finishcutscene&gt;
        /// with &lt;price currency value/&gt;, &lt;onstart quest/&gt; and &lt;onfinish quest/&gt; children.
        /// Returns null for an element without an id.
        /// </summary>
        public static Quest ReadXml(XmlReader reader, BaseQuestPack pack)
        {
            reader.MoveToContent();

            Quest quest = new Quest();
            quest.Id = reader.GetAttribute("id");
            if (string.IsNullOrEmpty(quest.Id))
            {
                return null;
            }

            quest.Title = reader.GetAttribute("title");
            quest.GroupId = reader.GetAttribute("group");
            if (string.IsNullOrEmpty(quest.GroupId))
            {
                quest.GroupId = quest.Id;
            }

            quest.Autostart = ReadBool(reader.GetAttribute("autostart"));
            quest.EventsQuest = ReadBool(reader.GetAttribute("eventsquest"));
            quest.Duration = Convert.ToInt32(reader.GetAttribute("duration"));
            quest.IconName = reader.GetAttribute("icon");
            quest.SpeedupCharacter = reader.GetAttribute("speedupcharacter");
            quest.StartCutscene = reader.GetAttribute("startcutscene") ?? string.Empty;
            quest.FinishCutscene = reader.GetAttribute("finishcutscene") ?? string.Empty;

            quest._parentPack = pack;
            quest.ParentDay = pack as Day;

            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                switch (reader.Name)
                {
                    case "price":
                        int currency = Convert.ToInt32(reader.GetAttribute("currency"));
                        int value = Convert.ToInt32(reader.GetAttribute("value"));
                        quest.PriceCurrency[currency] = value;
                        break;

                    case "onstart":
                        quest.QuestsOnStart.Add(reader.GetAttribute("quest"));
                        break;

                    case "onfinish":
                        quest.QuestsOnFinish.Add(reader.GetAttribute("quest"));
                        break;
                }
            }

            return quest;
        }

        private static bool ReadBool(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Life

        public BaseQuestPack GetCurrentPack()
        {
            return _parentPack;
        }

        public string GetQuestIconName()
        {
            return string.IsNullOrEmpty(IconName) ? Id : IconName;
        }

        /// <summary>
        /// Opens a waiting quest; a quest already offered, building or complete keeps its state.
        /// With notify, an autostart quest starts at once.
        /// </summary>
        public void MakeAvailable(bool notify)
        {
            if (Status != State.Waiting)
            {
                return;
            }

            Status = State.Available;

            if (notify && Autostart)
            {
                Start();
            }
        }

        /// <summary>
        /// The price is paid by the journal before this is called. Opens the start-linked quests
        /// and plays the start cutscene, ending with the speed-up offer.
        /// </summary>
        public void Start()
        {
            if (Status != State.Available)
            {
                return;
            }

            Status = State.Building;
            DurationTotal = 0;
            TimerActive = false;

            OpenQuests(QuestsOnStart);

            ActionManager actionManager = MonoSingleton<ActionManager>.Instance;
            if (actionManager.ReadFromScriptableObject(StartCutscene, this))
            {
                actionManager.AddQuestStartFinalActions(this);
                actionManager.Start();
            }

            MonoSingleton<QuestSystem>.Instance.SaveProgress();
        }

        /// <summary>
        /// Finishes a building quest: its timer stops, the finish-linked quests open and the finish
        /// cutscene plays, ending with the completion report. A day with no quest left to offer
        /// moves on to the next day.
        /// </summary>
        public void Complete()
        {
            if (Status != State.Building)
            {
                return;
            }

            TimerActive = false;
            Status = State.Complete;

            OpenQuests(QuestsOnFinish);

            ActionManager actionManager = MonoSingleton<ActionManager>.Instance;
            if (actionManager.ReadFromScriptableObject(FinishCutscene, this))
            {
                actionManager.AddQuestFinishFinalActions(this);
                actionManager.Start();
            }
            else
            {
                // Without a finish cutscene no BuildingFinishNode runs, so the timed building is
                // finished here.
                Building building = GetTimedBuilding();
                if (building != null && building.InBuilding())
                {
                    building.FinishTimedBuild();
                    building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
                }
            }

            if (ParentDay != null && !ParentDay.AnyAvailableQuest() && ParentDay.ParentChapter != null)
            {
                ParentDay.ParentChapter.NextDay();
            }

            MonoSingleton<QuestSystem>.Instance.SaveProgress();
        }

        /// <summary>
        /// Called each frame while Building; ends the timer once its time is up.
        /// </summary>
        public void Update()
        {
            if (TimerActive && GetRemainingTime() <= 0)
            {
                FinishTimer();
            }
        }

        private void OpenQuests(List<string> questIds)
        {
            foreach (string questId in questIds)
            {
                Quest quest = MonoSingleton<QuestSystem>.Instance.GetQuestByName(questId);
                if (quest != null)
                {
                    quest.MakeAvailable(true);
                }
            }
        }

        #endregion

        #region Timer

        /// <summary>
        /// Starts the building timer of Duration seconds on TimedBuilding.
        /// </summary>
        public void StartTimer()
        {
            DurationTotal = Duration;
            RestartTimer(DateTimeUtils.GetCurrentTime() + Duration);
        }

        /// <summary>
        /// Resumes a timer that ends at endTime (unix seconds); one already over ends now.
        /// </summary>
        public void RestartTimer(int endTime)
        {
            _endTime = endTime;
            TimerActive = true;

            Building building = GetTimedBuilding();
            if (building != null)
            {
                building.StartTimedBuild(this);
            }

            Update();
        }

        public int GetEndTime()
        {
            return _endTime;
        }

        public int GetRemainingTime()
        {
            if (!TimerActive)
            {
                return 0;
            }
            return Mathf.Max(0, _endTime - DateTimeUtils.GetCurrentTime());
        }

        public int GetSkipPrice()
        {
            return ResourceManager.GetGameSettings().GetSpeedUpPrice(GetRemainingTime());
        }

        /// <summary>
        /// Pays the skip price in coins and ends the timer. False when the coins are short.
        /// </summary>
        public bool SkipTimer()
        {
            if (!TimerActive)
            {
                return true;
            }

            if (!MonoSingleton<GameController>.Instance.TrySubstractCurrency(GetSkipPrice(), SoftCurrencyType.Coins))
            {
                return false;
            }

            _endTime = DateTimeUtils.GetCurrentTime();
            FinishTimer();
            return true;
        }

        private void FinishTimer()
        {
            TimerActive = false;

            Building building = GetTimedBuilding();
            if (building != null)
            {
                building.OnTimerFinished();
            }

            if (MonoSingleton<StorageController>.HasInstance)
            {
                MonoSingleton<StorageController>.Instance.SaveAll(false);
            }
        }

        private Building GetTimedBuilding()
        {
            if (string.IsNullOrEmpty(TimedBuilding) || MonoSingleton<GameController>.Instance.Locations == null)
            {
                return null;
            }
            return MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(TimedBuilding);
        }

        #endregion
    }
}
