/*
 * Serializable entry mapping a Match-3 level, given by type and key, to its sharing icon sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenGraphMatch3SharingIconItem
{
    public Match3Engine.Match3Type match3Type;
    public string match3Key;
    public Sprite match3Icon;
}
