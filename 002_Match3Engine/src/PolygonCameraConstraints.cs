/*
 * Limits where the camera centre may go. Init takes the camera polygon from the controller,
 * loading it from scene settings when it is unset. Update shrinks that polygon by the current
 * orthographic half-extent and stores the result in CurrentCameraVisiblePoly. ClampTargetPosition
 * keeps points inside that polygon and moves outside points to the nearest point on its edges.
 * Update must run again after a zoom or aspect change, because the inset is computed only there.
 */
using UnityEngine;

/// <summary>
/// Keeps the camera centre inside the scene's camera polygon, pulled in by half the visible area
/// so the view stays over the village. An empty polygon leaves the camera free.
/// </summary>
public class PolygonCameraConstraints : ICameraConstraints
{
    private CameraController _cameraController;
    private Vector2[] _polygon = new Vector2[0];

    public Vector2[] CurrentCameraVisiblePoly { get; private set; } = new Vector2[0];

    public void Init(CameraController cc)
    {
        _cameraController = cc;

        if (cc.CameraVisiblePoly == null)
        {
            SceneSettings sceneSettings = ResourceManager.GetSceneSettings();
            // The chosen array is written back to the controller, so the controller and this
            // instance share the same polygon.
            cc.CameraVisiblePoly = sceneSettings != null && sceneSettings.cameraPolygon != null ? sceneSettings.cameraPolygon : new Vector2[0];
        }

        _polygon = cc.CameraVisiblePoly;
        Update();
    }

    public void Update()
    {
        if (_polygon.Length < 3 || _cameraController == null || _cameraController.MainCamera == null)
        {
            CurrentCameraVisiblePoly = _polygon;
            return;
        }

        Camera camera = _cameraController.MainCamera;
        // Example: orthographicSize 5 and aspect 2 give a half view of 10 by 5, so a corner at
        // (0,0) with centre (30,20) moves to (10,5).
        Vector2 halfSize = new Vector2(camera.orthographicSize * camera.aspect, camera.orthographicSize);

        Vector2 centre = Vector2.zero;
        foreach (var point in _polygon)
        {
            centre += point;
        }
        // The centre is the plain average of the vertices, not the area centroid.
        centre /= _polygon.Length;

        // Each corner moves toward the centre by the half view size, but never past it.
        var inset = new Vector2[_polygon.Length];
        for (int i = 0; i < _polygon.Length; i++)
        {
            Vector2 point = _polygon[i];
            float x = point.x < centre.x ? Mathf.Min(point.x + halfSize.x, centre.x) : Mathf.Max(point.x - halfSize.x, centre.x);
            float y = point.y < centre.y ? Mathf.Min(point.y + halfSize.y, centre.y) : Mathf.Max(point.y - halfSize.y, centre.y);
            inset[i] = new Vector2(x, y);
        }
        CurrentCameraVisiblePoly = inset;
    }

    public Vector2 ClampTargetPosition(Vector2 position)
    {
        Vector2[] poly = CurrentCameraVisiblePoly;
        if (poly.Length < 3 || Contains(poly, position))
        {
            return position;
        }

        Vector2 closest = poly[0];
        float closestDistance = float.MaxValue;
        // p trails q by one vertex, so every edge, including the closing one, is visited once.
        for (int p = poly.Length - 1, q = 0; q < poly.Length; p = q++)
        {
            Vector2 point = ClosestOnSegment(poly[p], poly[q], position);
            float distance = (point - position).sqrMagnitude;
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closest = point;
            }
        }
        return closest;
    }

    private static bool Contains(Vector2[] poly, Vector2 point)
    {
        bool inside = false;
        for (int p = poly.Length - 1, q = 0; q < poly.Length; p = q++)
        {
            // The first test ensures the edge crosses the point's height, which also keeps the
            // divisor below from being zero. Each crossing to the right of the point flips the
            // result (even-odd rule).
            if ((poly[q].y > point.y) != (poly[p].y > point.y) &&
                point.x < (poly[p].x - poly[q].x) * (point.y - poly[q].y) / (poly[p].y - poly[q].y) + poly[q].x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    private static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 point)
    {
        Vector2 ab = b - a;
        float length = ab.sqrMagnitude;
        if (length <= Mathf.Epsilon)
        {
            return a;
        }
        Vector2 ap = point - a;
        // The projection onto the edge is clamped to 0..1, so the result never leaves the segment.
        float t = Mathf.Clamp01((ap.x * ab.x + ap.y * ab.y) / length);
        return a + ab * t;
    }
}
