/*
 * Drives an orthographic camera in the XY plane. It pans by drag, zooms by pinch, mouse input or
 * code, and eases toward a target position and size. LateUpdate reads touch input on iOS and
 * Android and mouse input elsewhere, ignoring input that lands on UI graphics. It then lerps
 * orthographicSize toward _targetOrthograpicSize, and position toward _targetPosition or toward a
 * followed transform projected onto the camera plane. Target positions pass through the
 * ICameraConstraints clamp, which Awake initialises and the code zoom paths refresh with Update.
 * The static Instance points to the last controller to run Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public float speed = 5f;
    /// <summary>
    /// DragCamera stores this as _lerpValue. While _drag is true, LateUpdate uses dragLerpValue
    /// instead, so swipeLerp governs the glide that remains after the drag ends.
    /// </summary>
    public float swipeLerp = 10f;
    public float zoomLerpValue = 3f;

    public BaseInputController inputController = null;

    public float defaultLerpValue;
    public float dragLerpValue;
    public float zoomSpeed;

    /// <summary>
    /// Caps the per-frame lerp fraction. Example: a rate of 10 at deltaTime 0.05 gives 0.5, which
    /// is capped to 0.2.
    /// </summary>
    public float maxClampLerpValue = 0.2f;
    public float initialOrthographicSize;
    public float minOrthographicSize;
    public float maxOrthographicSize;
    public float defaultOrthographicSize;
    public float minOrthographicSizeTouch;
    public float maxOrthographicSizeTouch;
    public Rect cameraVisibleRect;
    public float maxToleranceForCameraMovement;
    /// <summary>
    /// Scales both maximum sizes when the SD asset variant is active. Example: a maximum of 10
    /// becomes 8.
    /// </summary>
    public float reduceMaxOrthographicSizeOnSD = 0.8f;
    /// <summary>
    /// Distance below which LateUpdate treats zoom or position as arrived and stops easing.
    /// </summary>
    public float epsilon;

    [SerializeField]
    private Camera puzzleCamera;
    public Camera PuzzleCamera => puzzleCamera;

    public Camera MainCamera { get; private set; }

    /// <summary>
    /// While set, input is ignored and FixedUpdate stops re-clamping, but LateUpdate still eases
    /// toward the current targets.
    /// </summary>
    public bool IsFreezed { get; set; }
    public bool IsMovingToTarget { get; private set; }
    public bool IsZooming { get; private set; }
    public bool Drag => _drag;

    public static CameraController Instance { get; private set; }

    public ICameraConstraints CameraConstraints
    {
        get { return _cameraConstraints; }
        set { _cameraConstraints = value; }
    }

    public Vector2[] CameraVisiblePoly { get; set; }

    #region Private fields
    private bool _drag;
    private float _lerpValue;
    private Vector2 _targetPosition;
    private Vector2 _initialTouchPosition;
    private Vector2 _initialCameraPosition;

    private bool _zoomingByTouch;
    private float _targetOrthograpicSize;
    private float _initialOrthograpicSize;
    private float _initialTouchDistance;
    private float _ascpectRatio;
    private Rect _currentCameraRectLimits;

    /// <summary>
    /// Polygon constraints are the default; Awake calls Init and Update on whichever implementation
    /// is assigned at that point.
    /// </summary>
    private ICameraConstraints _cameraConstraints = new PolygonCameraConstraints();

    /// <summary>
    /// Camera forward captured in Awake. GetPointOnCameraPlane casts along its reverse to map world
    /// points to camera positions.
    /// </summary>
    public Vector3 _targetForward;

    /// <summary>
    /// Plane with normal Vector3.forward through the camera's Awake position, the surface that
    /// targets are projected onto.
    /// </summary>
    private Plane _cameraPlane;

    public bool _followTransform;
    public Transform _targetTransform;

    /// <summary>
    /// Reused by CheckUIRaycast, which clears and refills them on each call.
    /// </summary>
    private List<RaycastResult> _cachedList = new List<RaycastResult>(32);
    /// <summary>
    /// -1 means the previous frame did not have exactly one touch.
    /// </summary>
    private int _lastFingerId = -1;
    private PhysicsRaycaster _physicsRaycaster;
    private GraphicRaycaster _graphicRaycaster;
    private PointerEventData _cashedPointerEventData = new PointerEventData(null);

    private bool isSD;
    /// <summary>
    /// Counts consecutive single-touch frames. A two-finger frame that follows them only resets
    /// state, so pinching starts on the next two-finger frame.
    /// </summary>
    private int touchTime;

    private Vector3 _initialTouchWorldPosition;
    #endregion

    #region Public methods
    public void MoveCameraToPosition(Vector2 worldPosition)
    {
        MoveCameraToPosition(worldPosition, defaultLerpValue);
    }

    /// <summary>
    /// Only sets the target and rate; LateUpdate performs the movement.
    /// </summary>
    public void MoveCameraToPosition(Vector2 worldPosition, float lerpValue)
    {
        _targetPosition = worldPosition;
        _lerpValue = lerpValue;

        ClampTargetPosition();
    }

    /// <summary>
    /// The Vector3 argument is narrowed to XY, and the camera keeps its own z.
    /// </summary>
    public void ImmediateMoveCameraToPosition(Vector3 worldPosition)
    {
        _targetPosition = worldPosition;

        ClampTargetPosition();

        transform.position = new Vector3(_targetPosition.x, _targetPosition.y, transform.position.z);
    }

    /// <summary>
    /// Projects a world point onto the camera plane and stops following any transform, so the new
    /// target is not overwritten.
    /// </summary>
    public void MoveCameraByTargetPosition(Vector3 targetPosition, float lerpValue)
    {
        Vector2 cameraPosition;
        if (GetPointOnCameraPlane(targetPosition, out cameraPosition)) {
            ResetTargetTransform();
            MoveCameraToPosition(cameraPosition, lerpValue);

        } else {
            Debug.LogError("Wrong targetPosition");
        }
    }

    public void SetTargetTransform(Transform targetTransform, float lerpValue)
    {
        _lerpValue = lerpValue;
        _followTransform = true;
        _targetTransform = targetTransform;
    }

    public void ZoomCamera(float value)
    {
        _zoomingByTouch = false;

        // The value is a zoom factor dividing the default size. Example: default 10 and value 2
        // give a target of 5 before clamping.
        _targetOrthograpicSize = ClampCameraOrtographicZoom(defaultOrthographicSize / value);
    }

    public void ZoomCameraImmediately(float value)
    {
        _zoomingByTouch = false;

        _targetOrthograpicSize = ClampCameraOrtographicZoom(defaultOrthographicSize / value);
        MainCamera.orthographicSize = _targetOrthograpicSize;

        // Refreshes the constraints right away, so position clamping matches the new size.
        CameraConstraints.Update();
    }

    public void ResetTargetTransform()
    {
        _followTransform = false;
        _targetTransform = null;
    }

    public void ResetSpeed()
    {
        _lerpValue = defaultLerpValue;
    }

    public float GetDistanceToTargetPosition()
    {
        // Distance is measured in XY only, because both operands become Vector2.
        return Vector2.Distance(transform.position, _targetPosition);
    }

    public void Enable()
    {
        enabled = true;
        MainCamera.enabled = true;
        _physicsRaycaster.enabled = true;
    }

    public void Disable()
    {
        MainCamera.enabled = false;
        _physicsRaycaster.enabled = false;

        enabled = false;
    }
    #endregion

    #region Unity methods
    private void Awake()
    {
        Instance = this;

        MainCamera = GetComponent<Camera>();
        // Stored for RecalculateCameraRectLimits.
        _ascpectRatio = Screen.width / Screen.height;

        Vector3 localPosition = transform.localPosition;
        localPosition.z = 0;
        transform.localPosition = localPosition;

        // Starting the target at the current position means nothing moves on the first frame.
        _targetPosition = transform.position;

        _targetOrthograpicSize = ClampCameraOrtographicZoom(initialOrthographicSize);
        MainCamera.orthographicSize = _targetOrthograpicSize;

        _lerpValue = defaultLerpValue;

        _targetForward = transform.rotation * Vector3.forward;
        _cameraPlane = new Plane(Vector3.forward, transform.position);

        CameraConstraints.Init(this);
        CameraConstraints.Update();

        _graphicRaycaster = UIMainController.Instance.GetComponent<GraphicRaycaster>();
        _physicsRaycaster = GetComponent<PhysicsRaycaster>();

        // SD is detected only when a loader exists; otherwise the full maximum sizes apply.
        if (AssetBundlesLoader.HasInstance) {
            isSD = AssetBundlesLoader.Instance.GetAssetBundleVariant() == AssetBundlesLoader.AssetBundlesVariant.GraphicsSD;
        }
    }

    private void FixedUpdate()
    {
        if (IsFreezed) {
            return;
        }

        
        // Re-clamps each physics step, so constraint changes and followed targets are kept in
        // bounds even without new input.
        ClampTargetPosition();
    }

    private void LateUpdate()
    {
        if (!IsFreezed) {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                var touchCount = Input.touchCount;

                if (touchCount == 1) {
                    touchTime += 1;
                    ProcessSingleTouch(Input.GetTouch(0));
                } else if (touchCount == 2 && touchTime == 0) {
                    ProcessDoubleTouch(Input.GetTouch(0), Input.GetTouch(1));
                } else {
                    touchTime = 0;
                    _zoomingByTouch = false;
                    _drag = false;
                }

                // Lets ProcessSingleTouch restart the drag when a different finger becomes the
                // only touch, instead of jumping to it.
                _lastFingerId = Input.touchCount == 1 ? Input.GetTouch(0).fingerId : -1;
            } else {

                if (Input.GetMouseButton(0)) {
                    DragCamera(Input.mousePosition);
                } else {
                    _drag = false;
                }

                // Mouse zoom applies only when the cursor is not over UI.
                bool needHandleInput = !CheckUIRaycast(Input.mousePosition);

                if (inputController.ZoomOut) {
                    if (needHandleInput) {
                        // ZoomOut increases the orthographic size here; this frame's change is
                        // clamped in the easing block below.
                        _targetOrthograpicSize += zoomSpeed;
                    }
                }

                if (inputController.ZoomIn) {
                    if (needHandleInput) {
                        _targetOrthograpicSize -= zoomSpeed;
                    }
                }
            }

        } else {
            _zoomingByTouch = false;
            _drag = false;
        }

        // Pinch zoom sets the size itself in ChangeOrthographicSizeByMultiTouch, so this easing is
        // skipped while it is active. Example: size 10, target 5, zoomLerpValue 3, deltaTime 0.02
        // gives size 9.7.
        if (!_zoomingByTouch) {
            var deltaZoom = Mathf.Abs(_targetOrthograpicSize - MainCamera.orthographicSize);
            IsZooming = deltaZoom > epsilon;
            if (IsZooming) {
                _targetOrthograpicSize = ClampCameraOrtographicZoom(_targetOrthograpicSize);
                MainCamera.orthographicSize = Mathf.Lerp(MainCamera.orthographicSize, _targetOrthograpicSize,
                    zoomLerpValue * Time.deltaTime);
                CameraConstraints.Update();
            }
        }

        Vector2 cameraPosition;
        // Following overrides the target each frame with the transform's projection onto the
        // camera plane.
        if (_followTransform && _targetTransform != null && GetPointOnCameraPlane(_targetTransform.position, out cameraPosition)) {
            _targetPosition = cameraPosition;
        }

        var distance = GetDistanceToTargetPosition();
        IsMovingToTarget = distance > epsilon;
        if (IsMovingToTarget) {
            float lerpValue = _drag ? dragLerpValue : _lerpValue;
            var newPosition =
                (Vector3)Vector2.Lerp(transform.position, _targetPosition, ClampLerpValue(lerpValue * Time.deltaTime));

            transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);
        }
    }

    private float ClampLerpValue(float value)
    {
        return Mathf.Clamp(value, 0f, maxClampLerpValue);
    }
    #endregion

    #region Camera methods

    public void EnablePuzzleCamera()
    {
        gameObject.SetActive(false);
        puzzleCamera.gameObject.SetActive(true);
    }

    public void EnableMainCamera()
    {
        puzzleCamera.gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private float ClampCameraOrtographicZoom(float value)
    {
        // Example: maxOrthographicSize 10 on SD with factor 0.8 clamps to at most 8.
        float maxValue = isSD ? maxOrthographicSize * reduceMaxOrthographicSizeOnSD : maxOrthographicSize;
        return Mathf.Clamp(value, minOrthographicSize, maxValue);
    }

    /// <summary>
    /// Pinch uses its own touch size limits and eases directly. It does not refresh
    /// CameraConstraints.
    /// </summary>
    private void ChangeOrthographicSizeByMultiTouch(float orthographicSize)
    {
        float maxValue = isSD ? maxOrthographicSizeTouch * reduceMaxOrthographicSizeOnSD : maxOrthographicSizeTouch;

        _targetOrthograpicSize = orthographicSize;
        _targetOrthograpicSize = Mathf.Clamp(_targetOrthograpicSize, minOrthographicSizeTouch, maxValue);
        MainCamera.orthographicSize = Mathf.Lerp(MainCamera.orthographicSize, _targetOrthograpicSize,
            zoomLerpValue * Time.deltaTime);
    }

    private void ProcessSingleTouch(Touch touch0)
    {
        _zoomingByTouch = false;

        // A new touch or a different finger drops the old drag anchor, so the next DragCamera call
        // records a fresh one.
        if (_lastFingerId != touch0.fingerId || IsTouchBegan(touch0)) {
            _drag = false;
        }

        if (IsTouching(touch0)) {
            DragCamera(touch0.position);
        }
    }

    private void DragCamera(Vector2 point)
    {
        // The first call records screen, world and camera anchors unless the point is over UI.
        // Later calls offset the camera from that anchor.
        if (!_drag) {
            if (!CheckUIRaycast(point)) {
                _initialTouchPosition = point;
                _initialTouchWorldPosition = MainCamera.ScreenToWorldPoint(_initialTouchPosition);
                _initialCameraPosition = MainCamera.transform.position;
                _drag = true;
            }

        } else {
            var currentMouseWorldPos = MainCamera.ScreenToWorldPoint(point);
            var difference = currentMouseWorldPos - _initialTouchWorldPosition;
            var currentPosition = (Vector3) _initialCameraPosition;
            // Example: a finger that moved +1 world unit in x with speed 5 targets the anchored
            // camera x minus 5, so the scene follows the finger.
            currentPosition.x -= difference.x * speed;
            currentPosition.y -= difference.y * speed;

            MoveCameraToPosition(currentPosition, swipeLerp);
        }
    }

    private void ProcessDoubleTouch(Touch touch0, Touch touch1)
    {
        _drag = false;

        if (!_zoomingByTouch) {
            // Pinching starts when at least one of the two touches is outside UI.
            if (!CheckUIRaycast(touch0.position) || !CheckUIRaycast(touch1.position)) {

                var point0 = touch0.position;
                var point1 = touch1.position;

                var middlePoint = transform.position;
                
                _initialOrthograpicSize = MainCamera.orthographicSize;
                _initialTouchDistance = Vector2.Distance(point0, point1);
                _zoomingByTouch = true;
            }
        } else {
            float currentDistance = Vector2.Distance(touch0.position, touch1.position);
            float scaleFactor = GetScaleFactor(currentDistance);
            ChangeOrthographicSizeByMultiTouch(_initialOrthograpicSize * scaleFactor);
        }
    }

    private void ClampTargetPosition()
    {
        _targetPosition = CameraConstraints.ClampTargetPosition(_targetPosition);
    }

    private void RecalculateCameraRectLimits()
    {
        Vector2 screenOrigin = new Vector2(MainCamera.orthographicSize * _ascpectRatio, MainCamera.orthographicSize);

        _currentCameraRectLimits = new Rect(cameraVisibleRect.position + screenOrigin,
            cameraVisibleRect.size - screenOrigin * 2);
    }

    private float GetScaleFactor(float currentDistance)
    {
        // Zero distances return 1, so the size stays unchanged instead of dividing by zero.
        if (_initialTouchDistance == 0 || currentDistance == 0)
            return 1f;

        // Example: fingers spreading from 200 to 400 px give 0.5, which halves the starting size
        // and zooms in.
        return _initialTouchDistance / currentDistance;
    }

    private bool IsTouchBegan(Touch touch)
    {
        return touch.phase == TouchPhase.Began;
    }

    private bool IsTouching(Touch touch)
    {
        // Ended and Canceled touches are excluded, so a lifted finger does not drag.
        return touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary;
    }

    public Vector2 GetPosition()
    {
        // Returns the target, not the current transform position.
        return _targetPosition;
    }

    private bool GetPointOnCameraPlane(Vector3 targetPosition, out Vector2 cameraPosition)
    {
        float rayDistance;
        Ray ray = new Ray(targetPosition, -_targetForward);

        // Casts from the point against the camera forward. If the plane is not hit, the method
        // returns false with a zero position.
        if (_cameraPlane.Raycast(ray, out rayDistance)) {
            Vector3 point = ray.GetPoint(rayDistance);

            cameraPosition = new Vector2(point.x, point.y);

            return true;
        }

        cameraPosition = Vector2.zero;
        return false;
    }

    private bool CheckUIRaycast(Vector2 screenPoint)
    {
        if (_graphicRaycaster == null) return false;

        _cashedPointerEventData.position = screenPoint;
        _cachedList.Clear();

        _graphicRaycaster.Raycast(_cashedPointerEventData, _cachedList);

        // True when any UI graphic lies under the point. Without a GraphicRaycaster nothing blocks
        // input.
        return _cachedList.Count > 0;
    }
    #endregion

    #region Gizmos
    private Mesh CreateMesh(Vector2[] vertices2D)
    {
        // Triangulates the 2D polygon into a flat mesh at z = 0 for gizmo drawing.
        var triangulator = new MeshCreator.Triangulator(vertices2D);
        int[] indices = triangulator.Triangulate();

        var vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices.Length; i++)
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0f);

        var result = new Mesh();
        result.vertices = vertices;
        result.triangles = indices;
        result.RecalculateNormals();
        result.RecalculateBounds();

        return result;
    }

    private void OnDrawGizmosSelected()
    {
        var sceneSettings = ResourceManager.GetSceneSettings();
        if (sceneSettings.drawGizmos) {
            Gizmos.color = new Color(0, 0, 1, 0.25f);
            Gizmos.DrawMesh(CreateMesh(sceneSettings.cameraPolygon));


            // The current visible polygon is drawn only when the constraints are the polygon
            // implementation.
            var rect = _cameraConstraints as PolygonCameraConstraints;
            if (rect != null) {
                Gizmos.color = new Color(0, 0, 1, 0.25f);
                Gizmos.DrawMesh(CreateMesh(rect.CurrentCameraVisiblePoly));
            }



            Gizmos.color = new Color(1, 1, 0, 1);
            // The half extents of the view. The two lines draw its diagonals, with x negated for
            // the second.
            Vector2 halfSize = new Vector2(MainCamera.orthographicSize * MainCamera.aspect, MainCamera.orthographicSize);

            Gizmos.DrawLine((Vector3)((Vector2)transform.position - halfSize), (Vector3)((Vector2)transform.position + halfSize));

            halfSize.x = -halfSize.x;
            Gizmos.DrawLine((Vector3)((Vector2)transform.position - halfSize), (Vector3)((Vector2)transform.position + halfSize));

        }
    }
    #endregion
}
