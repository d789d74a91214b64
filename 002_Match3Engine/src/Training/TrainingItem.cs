/*
 * Defines trainable animals and their upgrade tracks. A TrainingItem pairs display data with an
 * UpgradableItemWithPrice whose price list is indexed by current progress. Playing starts the
 * track's match3 level and marks the item current in TrainingController, and buying pays the price
 * of the current step. UpgradableItem holds the target progress from the asset and a runtime
 * currentProgress, which rises by one on each purchase or is set to the current level number when
 * a matching level completes.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Quests;
using Match3Engine;

namespace Training
{
    [UnityEngine.CreateAssetMenu(menuName = "Training/Training Item")]
    public class TrainingItem : ScriptableObject
    {
        public string key;
        public string animalName;
        public AnimalType animalType;
        public TrainingStatus status;
        public Sprite icon;
        public string cutsceneName;
        public AssetBundleSprite fbShareSprite;

        [Tooltip("Sorting Ordr in list")]
        public int SortingOrderIndex;
        [HideInInspector]
        public List<Assets.Scripts.Cutscene.ConditionNode> conditions = new List<Assets.Scripts.Cutscene.ConditionNode>();
        [HideInInspector]
        public List<Assets.Scripts.Cutscene.AchievementNode> achievements = new List<Assets.Scripts.Cutscene.AchievementNode>();

		/// <summary>
		/// Not serialized by Unity, so currentStatus starts as locked each time the object is
		/// created or loaded.
		/// </summary>
		[System.NonSerialized]
        public TrainingStatus currentStatus = TrainingStatus.locked;

		[System.NonSerialized]
		public CutsceneState cutsceneState;

        public UpgradableItemWithPrice upgrade;

        public Price GetCurrentPrice()
        {
            // Prices are indexed by current progress: with 3 prices and currentProgress 2, the
            // third price is returned; at 3 or more, null comes back and BuyAction does nothing.
            if (upgrade.upgrade.currentProgress < upgrade.prices.Count)
            {
                Price price = upgrade.prices[upgrade.upgrade.currentProgress];
                return price;
            }

            return null;
        }

        public virtual void PlayCutSceneAction()
        {
            MonoSingleton<TrainingController>.Instance.currentTrainingItem = this;

            MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.ReadFromScriptableObject("Training/Cutscenes", cutsceneName, new Quest(), true);
            MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Start();
            // cutsceneState becomes Finished as soon as the cutscene is started.
            cutsceneState = CutsceneState.Finished;
        }

        public virtual void PlayAction()
        {
            UnityEngine.Events.UnityAction onPlay = null;

            // The callback marks this item current only when PlayLevel actually starts a level,
            // and then clears its own reference.
            onPlay = () =>
            {
                MonoSingleton<TrainingController>.Instance.currentTrainingItem = this;
                onPlay = null;
            };

            upgrade.upgrade.PlayLevel(onPlay);
        }

        public virtual void BuyAction()
        {
            Price price = GetCurrentPrice();

            if (price != null)
                upgrade.upgrade.TryIncreaseProgressByBuy(price);
        }
    }
}

[System.Serializable]
public class UpgradableItemWithPrice
{
    public List<Price> prices;
    public UpgradableItem upgrade;
}

[System.Serializable]
public class UpgradableItem
{
    public int progress;
    public Match3Type match3Type;
    public string match3TypeKey;
    /// <summary>
    /// Runtime progress, not serialized with the asset; progress is the target it counts toward.
    /// </summary>
    [System.NonSerialized]
    public int currentProgress;

    public virtual void PlayLevel(UnityEngine.Events.UnityAction onPlay = null)
    {
        // A level starts only while currentProgress is below the target; otherwise nothing happens
        // and onPlay is not called.
        if (currentProgress < progress)
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            window.OnStartMatch3ButtonClick(match3Type, match3TypeKey);
            EventHelper.SafeCall(onPlay);
        }
    }

    public virtual void TryIncreaseProgressByLevelComplete(Match3Type type, string key, UnityEngine.Events.UnityAction onLevel = null)
    {
        if (currentProgress < progress &&
            this.match3Type == type &&
            this.match3TypeKey == key)
        {
            // Progress is set to the current level number rather than incremented, and only when
            // the type and key match this track.
            currentProgress = LevelLoadController.GetCurrentLevelNum();
            EventHelper.SafeCall(onLevel);
        }
    }

    public virtual void TryIncreaseProgressByBuy(Price price, UnityEngine.Events.UnityAction onBuy = null)
    {
        // Currency is deducted only while progress is below the target; on success both progress
        // and the stored match3 level go up by one.
        if (currentProgress < progress && MonoSingleton<GameController>.Instance.TrySubstractCurrency(price.value, price.currencyType))
        {
            currentProgress++;
            EventHelper.SafeCall(onBuy);

            var data = MonoSingleton<GameController>.Instance.GetMatch3Data(match3TypeKey, match3Type);

            if (data != null)
                data.level++;
        }
    }
}
