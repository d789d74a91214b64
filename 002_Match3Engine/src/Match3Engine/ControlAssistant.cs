/*
 * Routes pointer input from the platform device to game input handlers. Awake picks touch input on
 * mobile platforms and desktop input elsewhere, and Update polls it. The device calls back through
 * the IDeviceInputAdapter methods with screen positions; these become world positions, are raised
 * as public events, and are passed to a DeviceInputAdapter built around this component. The
 * IGameInput methods hand each handler the current visitor, so LockInput and UnlockInput change
 * how every handler reacts by swapping that one visitor.
 */
using Core.InputModule;
using Core.InputModule.DeviceImplementation;
using Core.InputModule.Handlers;
using Core.InputModule.InputAdapter;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine
{
    public class ControlAssistant : MonoBehaviour, IDeviceInputAdapter, IGameInput{

        [SerializeField]
        private Camera controlCamera;

        /// <summary>
        /// Set in Awake. The static lock calls skip it while it is null, but they toggle the HUD
        /// buttons either way.
        /// </summary>
        public static ControlAssistant main;

        // Events 
        public event UnityAction<Vector2> OnPointerDownEvent;
        public event UnityAction<Vector2> OnPointerUpEvent;
        public event UnityAction<Vector2> OnPointerMoveEvent;

        public static void LockInput()
        {
            if (main != null)
            {
                main.SetVisitor(LockInputHandlerVisitor.GetInstance());
            }
            HUDController.Instance.DisableButtons();
        }
        
        public static void UnlockInput()
        {
            if (main != null)
            {
                main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            }
            HUDController.Instance.EnableButtons();
        }
        
        // MonoBehaviour functions
        private void Awake()
        {
            main = this;
            // The default visitor is assigned directly here, so its OnActivate is not called at
            // startup.
            _handleVisitor = DefaultHandlerVisitor.GetInstance();
            _deviceInputAdapter = new DeviceInputAdapter(this);
            if (Application.isMobilePlatform)
            {
                _inputDeviceImpl = new TouchInput(this);
            }
            else
            {
                _inputDeviceImpl = new DesktopInput(this);
            }
        }
        private void Start () {
            if (controlCamera == null)
            {
                // Falls back to the main camera when none is assigned in the inspector.
                controlCamera = Camera.main;
            }
        }

        private void Update () {
            // Polls even while timeScale is 0, so input still arrives while the game is paused.
            if (Time.timeScale >= 0f)
            {
                _inputDeviceImpl.Handle();
            }
        }

        // Other functions
        public void SetVisitor(IHandlerVisitor visitor)
        {
            // The outgoing visitor is deactivated before the new one activates. The null check
            // covers the case where no visitor is set yet.
            if (_handleVisitor != null)
            {
                _handleVisitor.OnDeactivate();
            }
            _handleVisitor = visitor;
            _handleVisitor.OnActivate();
        }
        // IDeviceInputAdapter implementation
        void IDeviceInputAdapter.OnPointerDown( Vector3 screenPosition )
        {
            Vector3 worldPointerPosition = GetWorldPointerPosition( screenPosition );
            // Event listeners receive the world position before the adapter forwards it to
            // handlers.
            if( OnPointerDownEvent != null )
            {
                OnPointerDownEvent.Invoke( worldPointerPosition );
            }
            _deviceInputAdapter.OnPointerDown( worldPointerPosition );
        }

        void IDeviceInputAdapter.OnPointerUp( Vector3 screenPosition )
        {
            Vector3 worldPointerPosition = GetWorldPointerPosition( screenPosition );
            if( OnPointerUpEvent != null )
            {
                OnPointerUpEvent.Invoke( worldPointerPosition );
            }
            _deviceInputAdapter.OnPointerUp( worldPointerPosition );
        }

        void IDeviceInputAdapter.OnPointerMove( Vector3 screenPosition )
        {
            Vector3 worldPointerPosition = GetWorldPointerPosition( screenPosition );
            if( OnPointerMoveEvent != null )
            {
                OnPointerMoveEvent.Invoke( worldPointerPosition );
            }
            _deviceInputAdapter.OnPointerMove( worldPointerPosition );
        }

        // IGameInput implementation
        void IGameInput.OnPointerDown( IInputHandler handler )
        {
            handler.OnPointerDown( _handleVisitor );
        }

        void IGameInput.OnPointerMove( IInputHandler handler, Vector3 position )
        {
            handler.OnPointerMove( _handleVisitor, position );
        }

        void IGameInput.OnPointerSwap( IInputHandler handler, Side swapSide )
        {
            handler.OnPointerSwap(_handleVisitor, swapSide);
        }

        void IGameInput.OnPointerUp( IInputHandler handler )
        {
            handler.OnPointerUp( _handleVisitor );
        }

		void IGameInput.OnPointerClick(IInputHandler handler)
		{
			handler.OnPointerClick(_handleVisitor);
		}

        // Private functions
        private Vector3 GetWorldPointerPosition( Vector3 screenPosition )
        {
            // Uses the ray's origin as the world point. No raycast is done, so nothing under the
            // pointer is picked here.
            var cameraRay = controlCamera.ScreenPointToRay(screenPosition);
            var retVal = cameraRay.origin;
            return retVal;
        }

        private IHandlerVisitor _handleVisitor;
        private IDeviceImplementation _inputDeviceImpl;
        private IDeviceInputAdapter _deviceInputAdapter;

    }
}
