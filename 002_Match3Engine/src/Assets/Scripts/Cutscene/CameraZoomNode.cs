/*
 * Zooms the camera during a cutscene, either instantly or smoothly. Both paths save the
 * controller's zoomLerpValue in Start so that Finish can restore it. The smooth path swaps in
 * zoomSpeed for the length of the zoom, and Update finishes the node once the controller reports
 * it is no longer zooming.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Zoom of camera.
    /// </summary>
    [Serializable]
    [NodeGroup("Camera")]
    public class CameraZoomNode : ActionNode
    {
        #region Variables

        public float zoomSpeed = 3.0f;
        public float zoomValue;
        public bool immediately;

        private float _cashedZoomLerpValue;
        private CameraController _cameraController;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            _cameraController = CameraController.Instance;
            if (immediately)
            {
                // Caching matters here even though the speed is not changed: Finish runs right
                // away and would otherwise write the field's default of 0.
                _cashedZoomLerpValue = _cameraController.zoomLerpValue;
                _cameraController.ZoomCameraImmediately(zoomValue);
                Finish();
            }
            else
            {
                _cashedZoomLerpValue = _cameraController.zoomLerpValue;
                _cameraController.zoomLerpValue = zoomSpeed;
                _cameraController.ZoomCamera(zoomValue);
            }
        }

        /// <inheritdoc />
        public override void Finish()
        {
            base.Finish();
            // The zoom speed saved in Start is written back into the
            // controller.
            _cameraController.zoomLerpValue = _cashedZoomLerpValue;
        }

        /// <inheritdoc />
        public override void Update()
        {
            if (!_cameraController.IsZooming)
            {
                Finish();
            }
        }

        #endregion
    }
}
