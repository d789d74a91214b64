using UnityEngine;

namespace Core.InputModule.InputAdapter
{
    /// <summary>
    /// Raw pointer positions from a device.
    /// </summary>
    public interface IDeviceInputAdapter
    {
        void OnPointerDown(Vector3 position);
        void OnPointerUp(Vector3 position);
        void OnPointerMove(Vector3 position);
    }
}
