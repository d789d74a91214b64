/*
 * Unity property attribute that attaches a label and a CurveColor to a serialized field.
 */
using UnityEngine;

public class BuildingAnimationCurveAttribute : PropertyAttribute
{
    public string label;
    public CurveColor color;
}
