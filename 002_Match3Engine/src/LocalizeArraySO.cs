/*
 * Asset holding localization entries whose text is fetched either by list position or by id.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/Localize",
	order = 100)]
public class LocalizeArraySO : ScriptableObject {
    public List<Localize> localizes;

    public string GetText(int index) {
        return localizes[index].GetText();
    }

    public string GetText(string id) {
        // Find returns the first entry whose id equals the argument.
        var localize = localizes.Find(x => x.id.Equals(id));

        return localize.GetText();
    }
}
