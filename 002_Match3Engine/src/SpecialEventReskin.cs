/*
 * Serializable reskin data: per-event lists of sprite sets keyed by popup id, plus an empty window
 * object type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AssetBundleUIEventWindowObject
{
}

[Serializable]
public class SpriteReskin
{
    public List<SpriteData> spriteData;
    public string eventId = string.Empty;
}

[Serializable]
public class SpriteData
{
    public List<SpriteWithId> sprites;
    public string popupId = string.Empty;
}
