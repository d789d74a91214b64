using UnityEngine.UI;

/// <summary>
/// Image whose subclasses decide which points take raycasts; isRaycasting keeps the last answer.
/// </summary>
public class CustomShapeImage : Image
{
    protected bool isRaycasting;
}
