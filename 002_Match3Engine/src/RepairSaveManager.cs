/*
 * Brings saved progress into line with the player's current quest position. The constructor
 * captures the current chapter's location index, its current day and the quests database.
 * RepairSave then runs five repair steps, each in its own try/catch, so one failure is logged and
 * the rest still run. Quests behind the current position are completed and their successors
 * opened. Each completed quest then restores its buildings, shop and training unlocks and
 * characters. Bought building skins and the training and puzzle upgrade progress are also rebuilt
 * from saved data. The FUE methods share a flag, so at most one FUE window opens per instance.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using CharacterSystem;
using Puzzle;
using Shop;
using Training;
using UnityEngine;
using System.Collections.Generic;

public class RepairSaveManager
{
    /// <summary>
    /// Captured once in the constructor; every repair compares against these snapshots, not the
    /// live chapter.
    /// </summary>
    public int locationIndex;
    public int currentDayId;
    public QuestsDatabase questsDatabase;
    public List<Assets.Scripts.Quests.QuestsDatabase.CharacterQuest> characterQuests = new List<Assets.Scripts.Quests.QuestsDatabase.CharacterQuest>();

    /// <summary>
    /// QuestSystem, its current chapter and AssetBundlesLoader must already be ready when this
    /// object is constructed.
    /// </summary>
    public RepairSaveManager()
    {
        locationIndex = QuestSystem.Instance.GetCurrentChapter().LocationIndex;
        currentDayId = QuestSystem.Instance.GetCurrentChapter().GetCurrentDay().Id;
        questsDatabase = AssetBundlesLoader.Instance.GetQuestsDatabase(null, "QuestsDatabase");
        characterQuests = questsDatabase.characterQuests;
    }

    /// <summary>
    /// RepairQuests runs first because RepairSaveByQuestInfo only acts on quests whose status is
    /// Complete, which RepairQuests may have just set.
    /// </summary>
    public void RepairSave()
    {
        try
        {
            RepairQuests();
        }
        catch (Exception e)
        {
            Debug.Log("RepairQuests " + e);
        }

        try
        {
            RepairSaveByQuestInfo();
        }
        catch (Exception e)
        {
            Debug.Log("RepairSaveByQuestInfo " + e);
        }

        try
        {
            RepairShopItems();
        }
        catch (Exception e)
        {
            Debug.Log("RepairShopItems " + e);
        }

        try
        {
            RepairTrainingItems();
        }
        catch (Exception e)
        {
            Debug.Log("RepairTrainingItems " + e);
        }

        try
        {
            RepairPuzzle();
        }
        catch (Exception e)
        {
            Debug.Log("RepairPuzzle " + e);
        }
    }
    
    /// <summary>
    /// Shared by the three Show*FUE methods: once any of them opens a window, the others return
    /// early for the rest of this instance's life.
    /// </summary>
    bool fueShown = false;
    public void RepairFUE()
    {
    }

    /// <summary>
    /// Only Available quests with a parent day and chapter are considered. For example, with
    /// locationIndex 2 and currentDayId 5: a quest at location 1 is completed, a quest at location
    /// 2 on day 3 is completed, and a quest at location 2 on day 5 stays available.
    /// </summary>
    private void RepairQuests()
    {
        Dictionary<string, Quest> _quests = QuestSystem.Instance.AllQuests;
        foreach (KeyValuePair<string, Quest> quest in _quests)
        {
            Quest curque = quest.Value;

            if (curque.Status != Quest.State.Available)
            {
                continue;
            }

            if (curque.ParentDay == null)
            {
                continue;
            }

            if (curque.ParentDay.ParentChapter == null)
            {
                continue;
            }

            if (curque.ParentDay.ParentChapter.LocationIndex < locationIndex)
            {
                curque.Status = Quest.State.Complete;

                // The completed quest's successors are made available so the chain continues;
                // names that GetQuestByName cannot find are ignored.
                for (int i = 0; i < curque.QuestsOnFinish.Count; i++)
                {
                    string questName = curque.QuestsOnFinish[i];
                    Quest nextQuest = QuestSystem.Instance.GetQuestByName(questName);
                    if (nextQuest != null)
                    {
                        nextQuest.Status = Quest.State.Available;
                    }
                }
            }

            if (curque.ParentDay.ParentChapter.LocationIndex == locationIndex)
            {
                int currentDay = curque.ParentDay.Id;

                if (currentDay < currentDayId)
                {
                    curque.Status = Quest.State.Complete;

                    for (int i = 0; i < curque.QuestsOnFinish.Count; i++)
                    {
                        string questName = curque.QuestsOnFinish[i];
                        Quest nextQuest = QuestSystem.Instance.GetQuestByName(questName);
                        if (nextQuest != null)
                        {
                            nextQuest.Status = Quest.State.Available;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every quest in the database that is now Complete replays its side effects: buildings, shop
    /// and training unlocks, and characters.
    /// </summary>
    private void RepairSaveByQuestInfo()
    {
        var questInfos = questsDatabase.quests;
        for (int i = 0; i < questInfos.Count; i++)
        {
            var questInfo = questInfos[i];
            Quest quest = QuestSystem.Instance.GetQuestByName(questInfo.id);
            if (quest.Status != Quest.State.Complete)
            {
                continue;
            }

            RepairBuildings(questInfo);
            UnlockShop(questInfo.id);
            UnlockTraining(questInfo.id);
            RepairCharacters(questInfo.id);
        }
    }

    /// <summary>
    /// Customizable buildings are left alone. A progress skin is applied and built unless the
    /// building is InBuilding or already shows that skin. Without a progress skin, the building is
    /// cleared and switched to its default customize skin.
    /// </summary>
    private void RepairBuildings(QuestsDatabase.QuestInfo questInfo)
    {
        for (int j = 0; j < questInfo.buildings.Count; j++)
        {
            var questBuilding = questInfo.buildings[j];
            Building building = GameController.Instance.Locations.GetBuildingByName(questBuilding.name);

            if (building == null)
            {
                Debug.LogErrorFormat("Building in quest {0},{1} null", questInfo.id, questBuilding.name);
                continue;
            }

            if (building.IsCustomizable())
            {
                continue;
            }

            if (!string.IsNullOrEmpty(questBuilding.progressSkin))
            {
                if(building.InBuilding())
                {
                    continue;
                }
                if(questBuilding.progressSkin == building.CurrentSkin)
                {
                    continue;
                }
                building.CurrentSkin = questBuilding.progressSkin;
                building.Build();
            }
            else
            {
                building.CurrentSkin = string.Empty;
                building.MakeCustomizeable();
                building.ChangeCustomizeSkin(building.GetDefaultCustomizeSkin().Name, BuildingTransitionType.MakeCustomizable);
            }
        }
    }

    /// <summary>
    /// Each saved additional match-3 level is matched by type and key against every task of every
    /// training animal, and progress is stored as level - 1. For example, a saved level 4 sets
    /// currentProgress to 3.
    /// </summary>
    private void RepairTrainingItems()
    {
        var levelsData = GameController.Instance.GetProgress().additionalMatch3Levels;
        var trainingSettings = TrainingController.Instance.settings;

        for (int i = 0; i < levelsData.Count; i++)
        {
            var saveData = levelsData[i];

            for (int a = 0; a < trainingSettings.trainings.Count; a++)
            {
                Training.TrainingAnimal trainingAnimal = trainingSettings.trainings[a];

                for (int t = 0; t < trainingAnimal.tasks.Count; t++)
                {
                    Training.TrainingItem item = trainingAnimal.tasks[t];
                    if (item.upgrade.upgrade.match3Type == saveData.type && item.upgrade.upgrade.match3TypeKey == saveData.key)
                    {
                        item.upgrade.upgrade.currentProgress = saveData.level - 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same type and key matching and the same level - 1 rule as RepairTrainingItems,
    /// applied to puzzle items.
    /// </summary>
    private void RepairPuzzle()
    {
        var levelsData = GameController.Instance.GetProgress().additionalMatch3Levels;
        var puzzleSettings = PuzzleController.Instance.settings;

        for (int i = 0; i < levelsData.Count; i++)
        {
            var saveData = levelsData[i];

            for (int a = 0; a < puzzleSettings.puzzles.Count; a++)
            {
                Puzzle.PuzzleItemData item = puzzleSettings.puzzles[a];
                if (item.upgrade.upgrade.match3Type == saveData.type && item.upgrade.upgrade.match3TypeKey == saveData.key)
                {
                    item.upgrade.upgrade.currentProgress = saveData.level - 1;
                }
            }
        }
    }

    /// <summary>
    /// For each bought building shop item, the matching skin option on the saved building is marked
    /// unlocked and purchased.
    /// </summary>
    private void RepairShopItems()
    {
        var buildingItems = ShopController.Instance.shopItems.FindAll(x => x is BuildingShopItem);
        for (int i = 0; i < buildingItems.Count; i++)
        {
            ShopItem buildingItem = buildingItems[i];
            BuildingShopItem buildItem = buildingItem as BuildingShopItem;
            Building savedBuilding = GameController.Instance.Locations.GetBuildingByName(buildItem.buildingName);
            if (buildingItem.status == Status.bought)
            {
                BuildingSkinOption skinOption = savedBuilding.SkinOptions[buildItem.skinName];
                skinOption.status = Status.unlocked;
                skinOption.Purchased = true;
            }
        }
    }

    /// <summary>
    /// Characters tied to this quest but missing from saved character data are spawned at their
    /// configured position. A character is added to the storage cache only if the name lookup then
    /// finds it in the scene.
    /// </summary>
    private void RepairCharacters(string questId)
    {
        for (int i = 0; i < characterQuests.Count; i++)
        {
            var characterInfo = characterQuests[i];
            if (characterInfo.questKey == questId)
            {
                CharacterData.SCharacter character =
                    StorageController.Instance.data.characterData.сharacters.Find(x => x.CharacterName == characterInfo.characterName);

                if (character == null)
                {
                    GameController.Instance.CreateCharacterInScene(characterInfo.characterName, characterInfo.position, Vector3.zero, true);

                    BaseCharacter char_ = GameController.Instance.GetCharacterByName(characterInfo.characterName);
                    if (char_ == null)
                    {
                        continue;
                    }
                    StorageController.Instance.AddCharactersInCache(char_);
                }
            }
        }
    }

    /// <summary>
    /// Only ever turns the shop on, never off, and only for the one configured unlock quest.
    /// </summary>
    private void UnlockShop(string questId)
    {
        string questIdToUnlockShop = ShopController.Instance.shopPacksStorage.questIDToUnlockShop;
        if (questId == questIdToUnlockShop)
        {
            ShopController sc = ShopController.Instance;
            if(!sc.isAvailable)
            {
                sc.isAvailable = true;
            }
        }
    }

    /// <summary>
    /// Same rule as UnlockShop, using the training settings' unlock quest id.
    /// </summary>
    void UnlockTraining(string questId)
    {
        string questIdToUnlockShop = TrainingController.Instance.settings.questIDToUnlockTraining;
        if (questId == questIdToUnlockShop)
        {
            TrainingController tc = TrainingController.Instance;
            if (!tc.isAvailable)
            {
                tc.isAvailable = true;
            }
        }
    }

    /// <summary>
    /// Opens the sharing FUE in the window queue only if it has not been completed, and records it
    /// as completed at once.
    /// </summary>
    public void ShowSharingFUE()
    {
        if(fueShown)
        {
            return;
        }
        SharingSettings sharingSettings = SharingManager.Instance.settings;
        FUEData fueData = StorageController.Instance.data.fueData;
        bool fueIsAlreadyShown = fueData.IsFueCompleted(sharingSettings.fueName);
        if(!fueIsAlreadyShown)
        {
            UIGameFUEWindow fueWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            fueWindow.OpenWindowInQueue();
            fueWindow.LoadFUE(sharingSettings.fueName);
            fueData.SaveFue(sharingSettings.fueName);
            fueShown = true;
        }
    }

    /// <summary>
    /// Requires a non-empty FUE name, the training FUE not yet watched and training available. This
    /// method does not record the watched state itself.
    /// </summary>
    public void ShowTrainingFUE()
    {
        if (fueShown)
        {
            return;
        }
        Training.TrainingSettings trainingSettings = TrainingController.Instance.settings;
        if (string.IsNullOrEmpty(trainingSettings.trainingFUEName))
        {
            return;
        }
        if (!TrainingController.Instance.isTrainingFUEWatched && TrainingController.Instance.isAvailable)
        {
            UIGameFUEWindow fueWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            fueWindow.OpenWindowInQueue();
            fueWindow.LoadFUE(trainingSettings.trainingFUEName);
            fueShown = true;
        }
    }

    /// <summary>
    /// Requires the shop FUE not yet watched and the shop available. As with training, the watched
    /// state is not recorded here.
    /// </summary>
    public void ShowShopFUE()
    {
        if (fueShown)
        {
            return;
        }
        ShopPacksStorage shopStorage = ShopController.Instance.shopPacksStorage;
        if (!ShopController.Instance.isShopFUEWatched && ShopController.Instance.isAvailable)
        {
            UIGameFUEWindow fueWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            fueWindow.OpenWindowInQueue();
            fueWindow.LoadFUE(shopStorage.shopFUEName);
            fueShown = true;
        }
    }
}
