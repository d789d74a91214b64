/*
 * Turns pointer positions into IGameInput calls. A press selects the IInputHandler on the 2D
 * collider under the point, and a drag beyond a small threshold becomes one swap toward its
 * dominant axis. A release on the pressed handler without a swap becomes a click.
 * _pressedHandlerData holds the press until OnPointerUp.
 */
using Core.InputModule.Handlers;
using UnityEngine;
using UnityEngine.UI;
using Match3Engine;

namespace Core.InputModule.InputAdapter
{
    public class DeviceInputAdapter: IDeviceInputAdapter
    {
        private IGameInput _adapteeContext;
        class InputHandlerData
        {
            public bool swapped;
            public IInputHandler handler;
            public Vector3 downPressPosition;
        }

        /// <summary>
        /// Null while no handler is pressed; OnPointerMove ignores input in that state.
        /// </summary>
        private InputHandlerData _pressedHandlerData;
        
        public DeviceInputAdapter( IGameInput adapteeContext)
        {
            _pressedHandlerData = null;
            _adapteeContext = adapteeContext;
        }

        public void OnPointerDown(Vector3 position)
        {
            var handler = GetHandler(position);
            if (handler == null) return;

            _pressedHandlerData = new InputHandlerData
            {
                swapped = false,
                handler = handler,
                downPressPosition = position,
            };

            _adapteeContext.OnPointerDown(handler);
        }

        public void OnPointerMove(Vector3 position)
        {
            if (_pressedHandlerData == null) return;

            var deltaPosition = position - _pressedHandlerData.downPressPosition;
            // Forwarded on every move of an active press, also after its swap.
            _adapteeContext.OnPointerMove(_pressedHandlerData.handler, position);
            
            if (_pressedHandlerData.swapped) return;
            if (deltaPosition.magnitude <= 0.5f) return;
            
            // Vertical only when |y| exceeds |x|, so ties go horizontal. Example: delta (3, -7)
            // gives 3 < 7 and y < 0, so Side.Bottom.
            if (Mathf.Abs(deltaPosition.x) < Mathf.Abs(deltaPosition.y))
            {
                if (deltaPosition.y > 0)
                {
                    _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Top);
                }
                else
                {
                    _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Bottom);
                }
            }
            else
            {
                if (deltaPosition.x > 0)
                {
                    _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Right);
                }
                else
                {
                    _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Left);
                }
            }

            // swapped is always false here, so this sets it true and limits each press to one
            // swap.
            _pressedHandlerData.swapped = !_pressedHandlerData.swapped;
        }

        public void OnPointerUp(Vector3 position)
        {
            // Up goes to whatever handler is under the release point, even if the press began
            // elsewhere; press state is cleared in every case.
            IInputHandler handler = GetHandler(position);
            if (handler != null)
            {
                _adapteeContext.OnPointerUp(handler);

                if (_pressedHandlerData != null
                    && !_pressedHandlerData.swapped
                    && handler == _pressedHandlerData.handler)
                {
                    _adapteeContext.OnPointerClick(handler);
                }
            }
                    
            _pressedHandlerData = null;
        }

        private IInputHandler GetHandler(Vector3 position)
        {
            // A zero-direction ray hits only a collider overlapping the point; this returns null
            // if there is none or if it has no IInputHandler.
            RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
            
            if (hit.transform)
            {
                return hit.transform.GetComponent<IInputHandler>();
            }
            
            return null;
        }
    }
}
