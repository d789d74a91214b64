/*
 * Points localized text targets at new sheet and key pairs chosen by id, then calls
 * OnLanguageSwitch so each target refreshes its text right away. One overload takes a list and
 * another a single entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIReskinTextElement : MonoBehaviour
{
    [SerializeField] private List<TextWithId> reskinTargets = new List<TextWithId>();

    public void ReskinElements(List<TextKeyWithId> textsKeys)
    {
        for (int i = 0; i < reskinTargets.Count; i++)
        {
            // Each target uses only the first matching entry, and unmatched targets keep their
            // current key.
            var textKey = textsKeys.Find(x => x.textId.Equals(reskinTargets[i].textId));
            if (textKey == null)
            {
                continue;
            }
            reskinTargets[i].localize.sheetTitle = textKey.sheetTitle;
            reskinTargets[i].localize.textKey = textKey.textKey;
            reskinTargets[i].localize.OnLanguageSwitch();
        }
    }

    public void ReskinElements(TextKeyWithId textsKey)
    {
        for (int i = 0; i < reskinTargets.Count; i++)
        {
            // Every target with this id is updated, so one entry can reskin several texts.
            if (!reskinTargets[i].textId.Equals(textsKey.textId))
            {
                continue;
            }
            reskinTargets[i].localize.sheetTitle = textsKey.sheetTitle;
            reskinTargets[i].localize.textKey = textsKey.textKey;
            reskinTargets[i].localize.OnLanguageSwitch();
        }
    }
}
