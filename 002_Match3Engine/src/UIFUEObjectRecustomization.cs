/*
 * Tutorial step that moves the camera to a set target, freezes it, and pins a map-attached element
 * at a fixed world position. Each frame it checks for a left click that lands on any UI graphic,
 * or for the customize-building window no longer being fully closed. Either one ends the step: it
 * disables itself, unfreezes the camera and closes the tutorial window. Update relies on the
 * camera, raycaster and window references that OnOpen stores.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFUEObjectRecustomization : UIFUEObject
{
    public UIMapAttachedElement benchAttach;
    public Vector3 cameraTarget;
    public Vector3 worldPosition;

    private GraphicRaycaster _graphicRaycaster;
    private UICustomizeBuildingWindow _customizeBuildingWindow;
    private CameraController cameraController;
    private List<RaycastResult> _cachedList = new List<RaycastResult>();

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);
        cameraController = CameraController.Instance;
        cameraController.MoveCameraByTargetPosition(cameraTarget, cameraController.defaultLerpValue);
        cameraController.IsFreezed = true;
        benchAttach.enabled = true;
        benchAttach.SetTarget(null, worldPosition);

        _graphicRaycaster = MonoSingleton<UIMainController>.Instance.GetComponent<GraphicRaycaster>();
        _customizeBuildingWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICustomizeBuildingWindow>("CustomizeBuilding");
    }

    private void Update()
    {
        if ((Input.GetMouseButtonDown(0) && CheckUIRaycast(Input.mousePosition)) || !_customizeBuildingWindow.IsWindowCompletelyClosed())
        {
            // Disabling the component first keeps later frames from running this close sequence
            // again.
            this.enabled = false;
            cameraController.IsFreezed = false;
            _fueWindow.CloseWindow();
        }
    }

    private bool CheckUIRaycast(Vector2 screenPoint)
    {
        if (_graphicRaycaster == null) return false;
        PointerEventData pointerEventData = new PointerEventData(null);
        pointerEventData.position = screenPoint;
        // The reused result list is cleared before each raycast, so hits from an earlier click
        // don't count.
        _cachedList.Clear();
        _graphicRaycaster.Raycast(pointerEventData, _cachedList);
        return _cachedList.Any();
    }
}
