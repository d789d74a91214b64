/*
 * A Halloween popup type that adds no members beyond those of UISpecialEventPopup.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Gifts;

public class UIHalloweenPopup : UISpecialEventPopup
{ 
}
