/*
 * Unity asset, created from the Training menu, that holds one animal's name, icon, saved status,
 * task list and cutscene conditions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Training
{
    [CreateAssetMenu(menuName = "Training/Training Animal")]
    public class TrainingAnimal : ScriptableObject
    {
        public string animalName;
        public Sprite icon;
        public TrainingStatus status;
        /// <summary>
        /// Not saved with the asset, so it starts as locked on each load whatever the serialized
        /// status says.
        /// </summary>
        [NonSerialized] public TrainingStatus currentStatus = TrainingStatus.locked;        
        [NonSerialized] public CutsceneState cutsceneState;          
        public List<TrainingItem> tasks;

        /// <summary>
        /// Still serialized, only hidden from the Inspector.
        /// </summary>
        [HideInInspector] public List<Assets.Scripts.Cutscene.ConditionNode> conditions = new List<Assets.Scripts.Cutscene.ConditionNode>();
        public UIAnimalSchoolElement element;
        [Tooltip("Sorting Ordr in list")]
        public int SortingOrderIndex;
    }
}
