/*
 * Subclass of UIAssetReferences with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UITextAssetReferences : UIAssetReferences
{
   
}
