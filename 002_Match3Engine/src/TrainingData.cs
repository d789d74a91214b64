/*
 * Save section for TrainingController. Update copies two flags and writes training records matched
 * by key and animal records matched by name. Apply copies the flags back and restores each saved
 * record onto the live item with the same key or name. Update never removes records, so entries
 * for items the controller no longer lists stay in the save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class TrainingData : BaseData
{
    public bool isAvailable;
    public bool isTrainingFUEWatched;
	public List<STraining> trainings = new List<STraining>();
    public List<STrainingAnimal> animals = new List<STrainingAnimal>();
    
    public override void Apply()
    {
        MonoSingleton<Training.TrainingController>.Instance.isAvailable = this.isAvailable;
		MonoSingleton<Training.TrainingController>.Instance.isTrainingFUEWatched = this.isTrainingFUEWatched;

        foreach (var t in this.trainings)
        {
            // Saved keys with no live item are skipped; otherwise progress, status and cutscene
            // state are restored onto the item's upgrade and fields.
            Training.TrainingItem item = MonoSingleton<Training.TrainingController>.Instance.trainingItems.Find(x => x.key == t.key);
            if (item)
            {
                item.upgrade.upgrade.currentProgress = t.progress;
                item.currentStatus = t.status;
                item.cutsceneState = t.cutsceneState;
            }
        }
        foreach (var a in this.animals)
        {
            Training.TrainingAnimal item = MonoSingleton<Training.TrainingController>.Instance.trainingAnimals.Find(x => x.animalName == a.animalName);
            // Animals restore only their status.
            if (item)
                item.currentStatus = a.status;
        }
    }

    public override void Update()
    {
		isAvailable = MonoSingleton<Training.TrainingController>.Instance.isAvailable;
		isTrainingFUEWatched = MonoSingleton<Training.TrainingController>.Instance.isTrainingFUEWatched;
		
        List<Training.TrainingItem> items = MonoSingleton<Training.TrainingController>.Instance.trainingItems; 
        for (int i = 0; i < items.Count; i++)
        {
            Training.TrainingItem item = items[i];
		    // Existing records are refreshed in place with the live progress, status and cutscene
		    // state.
		    STraining t = this.trainings.Find(x => x.key == item.key);
            if (t != null)
            {
                t.progress = item.upgrade.upgrade.currentProgress;
                t.status = item.currentStatus;
                t.cutsceneState = item.cutsceneState;
            }   
            else
            {
                STraining st = new STraining() { key = item.key, progress = item.upgrade.upgrade.currentProgress, status = item.currentStatus, cutsceneState = item.cutsceneState };
                // A new record is added only while the live status equals the enum's default
                // value, so an item first seen with any other status is not saved by this pass.
                if (st.status == default(Training.TrainingStatus))
                    this.trainings.Add(st);
            }     
        }
        
        List<Training.TrainingAnimal> animalsList = MonoSingleton<Training.TrainingController>.Instance.trainingAnimals;
        for (int i = 0; i < animalsList.Count; i++)
        {
            Training.TrainingAnimal item = animalsList[i];
            STrainingAnimal tAnimal = this.animals.Find(x => x.animalName == item.animalName);
            if (tAnimal != null)
            {
                tAnimal.status = item.currentStatus;           
            }   
            else
            {
                STrainingAnimal st = new STrainingAnimal() { animalName = item.animalName, status = item.currentStatus };
                // The same rule applies to animals: a new record is added only when its status is
                // the default value.
                if (st.status == default(Training.TrainingStatus))                    
                    this.animals.Add(st);
            }     
        }
        
    }
    /// <summary>
    /// Per-training record of key, status, upgrade progress and cutscene state.
    /// </summary>
    [Serializable]
    public class STraining
    {
        public string key;
        public Training.TrainingStatus status;
        public int progress;
        public Training.CutsceneState cutsceneState;
    }
    
    [Serializable]
    public class STrainingAnimal
    {
        public string animalName;
        public Training.TrainingStatus status;
    }

}
