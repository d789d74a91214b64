/*
 * Applies per-event sprite replacements to UI windows. SetupReskinParts picks the reskin entry for
 * an event id. For each of that entry's sprite sets, it looks up the window by popup id and hands
 * the sprites to that window's UIReskinElement. A missing entry, window or component is skipped
 * silently.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/EventReskinDatabase")]
public class EventReskinDatabase : ScriptableObject
{
    [SerializeField]
    protected System.Collections.Generic.List<SpriteReskin> reskinParts = new System.Collections.Generic.List<SpriteReskin>();
    public void SetupReskinParts(string id)
    {
        // Find returns the first entry with this event id, so any later entries with the same id
        // are ignored.
        var part = reskinParts.Find(x => x.eventId.Equals(id));
        if (part == null)
        {
            return;
        }

        part.spriteData.ForEach(x => SetSprites(x));
    }

    private void SetSprites(SpriteData data)
    {
        var popup = MonoSingleton<UIMainController>.Instance.GetWindow(data.popupId);
        if (popup == null)
        {
            return;
        }

        var reskinElement = popup.gameObject.GetComponent<UIReskinElement>();
        if (reskinElement == null)
        {
            return;
        }
        reskinElement.ReskinElements(data.sprites);
    }
}
