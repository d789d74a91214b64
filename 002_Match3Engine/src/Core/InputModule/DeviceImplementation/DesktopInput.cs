/*
 * Polls the left mouse button on each Handle call and forwards down, move and up events to the
 * injected adapter; a move is sent only while the button is held and after the cursor leaves the
 * last reported point.
 */
using Core.InputModule.InputAdapter;
using UnityEngine;

namespace Core.InputModule.DeviceImplementation
{
    public class DesktopInput: IDeviceImplementation
    {
        private Vector3 _prevPointPosition;
        private IDeviceInputAdapter _adapter;

        public DesktopInput(IDeviceInputAdapter adapter)
        {
            _adapter = adapter;
            _prevPointPosition = Vector2.zero;
        }

        public void Handle()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Set before the held check below, which also passes on this frame, so the press
                // itself emits no move.
                _prevPointPosition = Input.mousePosition;
                _adapter.OnPointerDown(Input.mousePosition);
            }
            if (Input.GetMouseButton(0))
            {
                if ((_prevPointPosition - Input.mousePosition).magnitude > 0)
                {
                    _prevPointPosition = Input.mousePosition;
                    _adapter.OnPointerMove(Input.mousePosition);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                _adapter.OnPointerUp(Input.mousePosition);
            }
        }
    }
}
