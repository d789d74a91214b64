using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MergePuzzle.LevelMechanics;
using UnityEngine.SceneManagement;
using Task_QuestSystem;
using Advertising;
using Gifts;
using StableConstants;
using SlotController;

/// <summary>
/// Takes all behaviour from UISpecialEventPopup.
/// </summary>
public class UIHalloweenPopup : UISpecialEventPopup
{ 
}
