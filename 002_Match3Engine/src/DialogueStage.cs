/*
 * Serializable dialogue step holding two side sprites, a character name and localization keys.
 */
using UnityEngine;
using System;

[Serializable]
public struct DialogueStage
{
    public Sprite leftSprite;
    public Sprite rightSprite;
    public string characterName;
    public string characterNameKey; 
    public string dialogueTextKey;
}
