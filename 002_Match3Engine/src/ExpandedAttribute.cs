/*
 * Unity property attribute carrying a single hideName flag for a custom property drawer to read.
 */
using UnityEngine;

public class ExpandedAttribute : PropertyAttribute
{
    public bool hideName;

    public ExpandedAttribute() { }
    public ExpandedAttribute(bool hideName)
    {
        this.hideName = hideName;
    }
}
