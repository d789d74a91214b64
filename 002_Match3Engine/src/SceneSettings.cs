using UnityEngine;

/// <summary>
/// Scene data read through ResourceManager.GetSceneSettings: the polygon the free camera may see.
/// </summary>
public class SceneSettings : ScriptableObject
{
    public Vector2[] cameraPolygon;

    public bool drawGizmos;
}
