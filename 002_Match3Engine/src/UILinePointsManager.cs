/*
 * Builds one point element per stage of a line event from a preset and colours each as target,
 * current or completed relative to the current stage. SetupPoints creates the points only once,
 * and RefreshPoints then updates their states, optionally with animation. GetGiftPlacements
 * returns the transforms of points whose 1-based number is in the preset's gift list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UILinePointsManager : MonoBehaviour
{
   [SerializeField]
   private List<UISkyCakeStateElement> _stagePointsElements;
   [SerializeField]
   private Presets.LineEventPointsPresetData _pointsPreset;

   private bool isInitialized = false;
   public Presets.LineEventPointsPresetData PointsPresetData => _pointsPreset;
   /// <summary>
   /// The preset's positions, completed sizes and Z angles are read by stage index, so each must
   /// hold at least totalStages entries.
   /// </summary>
   public void SetupPoints(int currentStage, int totalStages)
   {
      if (isInitialized) return;
      for (int i = 0; i < totalStages; i++)
      {
         // SetAsFirstSibling puts each new point ahead of the earlier ones in the hierarchy, while
         // the list keeps stage order.
         var newPoint = this.InstantiateClone(_pointsPreset.PointItemTemplate, transform, Sibling.SetAsFirstSibling) as UISkyCakeStateElement;
         newPoint.transform.localPosition = _pointsPreset.StagePointsPositions[i];
         GameObject completedObject = newPoint.GetState((int)StateCondition.COMPLETED_PT);
         if (completedObject != null)
         {
            RectTransform completedRect = completedObject.transform as RectTransform;
            completedRect.sizeDelta = _pointsPreset.StagePointsCompletedSizes[i];
            completedRect.localEulerAngles = new Vector3(0, 0, _pointsPreset.StagePointsCompletedZEulers[i]);
         }
         _stagePointsElements.Add(newPoint);
      }
      RefreshPoints(currentStage);
      isInitialized = true;

   }

   public void RefreshPoints(int currentStage, bool isAnimatedState = false)
   {
      // Loops over the preset position count rather than the element count, so the two must match.
      // The displayed value is currentStage + 1, a 1-based stage.
      for (int i = 0; i < _pointsPreset.StagePointsPositions.Count; i++)
      {
         int state = (int)GetState(currentStage, i);
         bool needAnimate = isAnimatedState && NeedAnimate(_stagePointsElements[i].CurrentState, state);
         _stagePointsElements[i].SetAnimatedState(state, CorrectedStageValue(currentStage, 1), needAnimate);
      }
      
   }

   public List<RectTransform> GetGiftPlacements()
   {
      // Point numbers are 1-based; a gift entry of 3 selects element index 2. The method returns
      // null when there are no elements.
      if (_stagePointsElements!= null && _stagePointsElements.Count > 0)
      {
         List<RectTransform> giftpoints = new List<RectTransform>();
         for (int i = 1; i <= _stagePointsElements.Count; i++)
         {
            if (IsGiftPoint(i))
            {
               giftpoints.Add(_stagePointsElements[i-1].transform as RectTransform);
            }
         }

         return giftpoints;
      }

      return null;
   }
   
   /// <summary>
   /// With a current stage of 2, indexes 0 and 1 are COMPLETED_PT, index 2 is CURRENT_PT and higher
   /// indexes are TARGET_PT.
   /// </summary>
   private StateCondition GetState( int value, int needValue)
   {
      if (value < needValue)
         return StateCondition.TARGET_PT;
      else
      {
         if (value == needValue)
            return StateCondition.CURRENT_PT;
         else
            return StateCondition.COMPLETED_PT;
      }
   }

   private int CorrectedStageValue(int value, int viewCorrectValue)
   {
      return value + viewCorrectValue;
   }

   private bool IsGiftPoint(int pointToCheck)
   {
      return _pointsPreset.GiftPoints.Contains(pointToCheck);
   }

   /// <summary>
   /// Animates only a real state change; NULL or the same state gives no animation.
   /// </summary>
   private bool NeedAnimate(int lastCondition, int newCondition)
   {
      if (newCondition.Equals((int) StateCondition.NULL))
         return false;
      
      if (newCondition.Equals(lastCondition))
         return false;
      else return true;
   }

   public enum StateCondition
   {
      TARGET_PT = 0,
      CURRENT_PT = 1,
      COMPLETED_PT = 2,
      NULL = 3
   }
}
