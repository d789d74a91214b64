/*
 * Reads the first touch on each Handle call and forwards its Began, Moved and Ended phases to the
 * injected adapter as pointer down, move and up; other phases send nothing.
 */
using Core.InputModule.InputAdapter;
using UnityEngine;

namespace Core.InputModule.DeviceImplementation
{
    public class TouchInput : IDeviceImplementation
    {
        private Touch _touche;
        private IDeviceInputAdapter _adapter;

        public TouchInput(IDeviceInputAdapter adapter)
        {
            _adapter = adapter;
            // With multi-touch off, index 0 below is the only touch tracked, so a second finger
            // cannot start a competing gesture.
            Input.multiTouchEnabled = false;
        }
        
        public void Handle()
        {
            if (Input.touchCount > 0)
            {
                _touche = Input.GetTouch(0);
                switch (_touche.phase)
                {
                    case TouchPhase.Began:
                        _adapter.OnPointerDown(_touche.position);
                        break;
                    
                    case TouchPhase.Moved:
                        _adapter.OnPointerMove(_touche.position);
                        break;
                    
                    case TouchPhase.Ended:
                        _adapter.OnPointerUp(_touche.position);
                        break;
                }
            }
        }
    }
}
