/*
 * Loads the training settings and copies each configured animal and its tasks into runtime lists,
 * setting each one's starting status. Other code uses these lists to look up, unlock, complete or
 * re-check animals and tasks. Init reads the settings first, then builds the animal list, then the
 * item list, and subscribes to scene changes. When the player goes from the match-3 scene back to
 * the zoo with a training whose upgrade progress has reached its target, that item's cutscene
 * plays. On the final level, the products tied to the current item are used and tracked.
 */
using System.Collections.Generic;

using Match3Engine;
using Products;

using UnityEngine;

namespace Training
{
	public class TrainingController : MonoSingleton<TrainingController>
	{
		public TrainingSettings settings;

		public bool isAvailable;
		public bool isOn;
		public bool testModeEnabled;
		public bool isTrainingFUEWatched;
		public bool isTrainingComplete;

		public TrainingItem currentTrainingItem;

		public List<TrainingAnimal> trainingAnimals = new List<TrainingAnimal>();
		public List<TrainingItem>   trainingItems   = new List<TrainingItem>();

		private List<AnimalTrainingProduct> _animalTrainingProducts;

		/// <summary>
		/// Loads the products once, from the child pack whose Key equals currentTrainingItem.key,
		/// and caches them. Only ApplyTrainingAdditionalReward clears this cache, so changing
		/// currentTrainingItem alone keeps the old list.
		/// </summary>
		public List<AnimalTrainingProduct> AnimalTrainingProducts
		{
			get
			{
				if (_animalTrainingProducts == null)
				{
					NestedAnimalTrainingProductPack nestedPack = GameController.Instance.ProductsStorage.GetPack<NestedAnimalTrainingProductPack>("AnimalTrainingMatch3");
					_animalTrainingProducts = nestedPack.ChildPacks.Find(x => x.Key.Equals(currentTrainingItem.key)).Products;
				}
				return _animalTrainingProducts;
			}
		}

		/// <summary>
		/// Keeps the products last applied, since the cached field is reset once they are used.
		/// </summary>
		public List<AnimalTrainingProduct> LastAnimalTrainingProducts;
		
		protected override void Init()
		{
			base.Init();
			InitSettings();
			InitAnimals();
			InitItems();
			// Removed again in OnDestroy, but only if the SceneLoader instance still exists.
			SceneLoader.Instance.OnSceneChanged += OnMapLoaded;
		}

		private void OnMapLoaded(string lastSceneName, string currentSceneName)
		{
			// Only the move from "Match3Scene" to "ZooScene" is handled; any other pair of scenes
			// returns here.
			if (lastSceneName != "Match3Scene" || currentSceneName != "ZooScene") return;

			if (currentTrainingItem == null)
				return;

			// Reaching the target counts as done, e.g. currentProgress 3 with progress 3 plays the
			// cutscene.
			if (LevelLoadController.Match3Type == Match3Type.Training
				&& currentTrainingItem.upgrade.upgrade.currentProgress >= currentTrainingItem.upgrade.upgrade.progress)
			{
				// Set before the cutscene plays, so the analytics record "game" as the trigger.
				MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.shareAnalyticsData.trigBy = "game";
				currentTrainingItem.PlayCutSceneAction();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (SceneLoader.HasInstance)
				SceneLoader.Instance.OnSceneChanged -= OnMapLoaded;
		}

		private void InitSettings()
		{
			// isOn and testModeEnabled are copied here once; later changes to the settings do not
			// reach these fields.
			settings = AssetBundlesLoader.Instance.GetTrainingSettings(null, "TrainingSettings");
			isOn = settings.isOn;
			testModeEnabled = settings.testModeEnabled;
		}

		private void InitItems()
		{
			// A task listed under several animals is added only once, because Contains checks by
			// reference, and only that first copy has its status reset.
			for (int i = 0; i < settings.trainings.Count; i++)
			{
				TrainingAnimal animal = settings.trainings[i];
				for (int j = 0; j < animal.tasks.Count; j++)
				{
					TrainingItem item = animal.tasks[j];
					if (!trainingItems.Contains(item))
					{
						item.currentStatus = item.status;
						trainingItems.Add(item);
					}
				}
			}
		}


		private void InitAnimals()
		{
			for (int i = 0; i < settings.trainings.Count; i++)
			{
				TrainingAnimal animal = settings.trainings[i];
				if (!trainingAnimals.Contains(animal))
				{
					animal.currentStatus = animal.status;
					trainingAnimals.Add(animal);
				}
			}
		}

		public List<TrainingItem> GetTrainingItems(AnimalType animalType)
		{
			List<TrainingItem> items = trainingItems.FindAll(x => x.animalType == animalType);
			return items;
		}

		public TrainingItem GetTrainingItem(string key)
		{
			TrainingItem item = trainingItems.Find(x => x.key == key);
			return item;
		}

		public void TryIncreaseCurrentTrainingItemProgress()
		{
			Match3Type match3Type = LevelLoadController.Match3Type;
			string levelKey = LevelLoadController.LevelKey;
			// With no current item, no progress is added.
			if (currentTrainingItem)
			{
				currentTrainingItem.upgrade.upgrade.TryIncreaseProgressByLevelComplete(match3Type, levelKey);
			}
		}

		public void ApplyTrainingAdditionalReward()
		{
			if (!IsFinalLevel())
			{
				return;
			}

			// Calls Use and then Track on each product, in list order.
			for (int i = 0; i < AnimalTrainingProducts.Count; i++)
			{
				AnimalTrainingProducts[i].Use();
				AnimalTrainingProducts[i].Track();
			}

			// Saves the used list before clearing the cache, so the next read loads the products
			// again.
			LastAnimalTrainingProducts = AnimalTrainingProducts;
			_animalTrainingProducts = null;
		}

		private bool IsFinalLevel()
		{
			string levelKey = LevelLoadController.LevelKey;
			Match3Type match3Type = LevelLoadController.Match3Type;
			int citizenLvl = LevelLoadController.GetCurrentLevelNum();
			// The threshold is the max level minus one, e.g. a max of 10 means level numbers 9 and
			// above count as final.
			int citizenMaxLvl = ResourceManager.GetGameSettings().GetMaxMatch3Level(match3Type, levelKey) - 1;
			return citizenLvl >= citizenMaxLvl;	
		}

		/// <summary>
		/// An unknown key changes nothing and gives no error.
		/// </summary>
		private void SetTrainingItemStatus(string key, TrainingStatus status)
		{
			TrainingItem item = trainingItems.Find(x => x.key == key);
			if (item)
			{
				item.currentStatus = status;
			}
		}

		private void SetTrainingAnimalStatus(string animalName, TrainingStatus status)
		{
			TrainingAnimal item = trainingAnimals.Find(x => x.animalName == animalName);
			if (item)
			{
				item.currentStatus = status;
			}
		}

		public void UnlockTrainingItem(string key)
		{
			SetTrainingItemStatus(key, TrainingStatus.unlocked);
		}

		public void UnlockTrainingAnimal(string animalName)
		{
			SetTrainingAnimalStatus(animalName, TrainingStatus.unlocked);
		}

		public void CompleteTrainingItem(string key)
		{
			SetTrainingItemStatus(key, TrainingStatus.completed);
		}

		public void CompleteTrainingAnimal(string animalName)
		{
			SetTrainingAnimalStatus(animalName, TrainingStatus.completed);
		}

		/// <summary>
		/// Each condition overwrites the status, so the last condition in the list decides; e.g.
		/// results true then false leave the item locked. This also replaces a completed status,
		/// and an item with no conditions keeps its status.
		/// </summary>
		public void CheckItemsConditions()
		{
			for (int i = 0; i < trainingItems.Count; i++)
			{
				TrainingItem item = trainingItems[i];
				for (int j = 0; j < item.conditions.Count; j++)
				{
					Assets.Scripts.Cutscene.ConditionNode condition = item.conditions[j];
					condition.Update();
					bool result = condition.GetState();
					if (result)
					{
						item.currentStatus = TrainingStatus.unlocked;
					}
					else
					{
						item.currentStatus = TrainingStatus.locked;
					}
				}
			}
		}

		/// <summary>
		/// Follows the same rule as CheckItemsConditions: the last condition decides the animal's
		/// status.
		/// </summary>
		public void CheckAnimalsConditions()
		{
			for (int i = 0; i < trainingAnimals.Count; i++)
			{
				TrainingAnimal item = trainingAnimals[i];
				for (int j = 0; j < item.conditions.Count; j++)
				{
					Assets.Scripts.Cutscene.ConditionNode condition = item.conditions[j];
					condition.Update();
					bool result = condition.GetState();
					if (result)
					{
						item.currentStatus = TrainingStatus.unlocked;
					}
					else
					{
						item.currentStatus = TrainingStatus.locked;
					}
				}
			}
		}

		/// <summary>
		/// Achievements can only unlock an item; a false result leaves the status as it is.
		/// </summary>
		public void CheckItemsAchievements()
		{
			for(int i = 0 ; i < trainingItems.Count ; i++)
			{
				TrainingItem item = trainingItems[i];
				for(int j = 0 ; j < item.achievements.Count ; j++)
				{
					Assets.Scripts.Cutscene.AchievementNode achievement = item.achievements[j].GetCondition();
					achievement.Update();
					bool result = achievement.GetState();
					if(result)
					{
						item.currentStatus = TrainingStatus.unlocked;
					}
				}
			}
		}
	}
}
