/*
 * Lists sharing items; GetItem returns the first one whose type matches, or the default when none
 * does.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Settings/Sharing/SharingSettings")]
public class SharingSettings : ScriptableObject
{
	public string fueName = "sharing_fue";
    public List<SharingItem> items = new List<SharingItem>();

    public SharingItem GetItem(SharingManager.SharingType type)
    {
        var item = items.Find(x => x.type == type);

        return item;
    }
}
