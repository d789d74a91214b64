/*
 * Holds the sprite used as the lives icon, as an asset created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Lives/Create settings")]
public class LivesSettings : ScriptableObject
{
    public Sprite icon;
}
