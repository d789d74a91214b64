using Core.InputModule.Handlers;
using Match3Engine;
using UnityEngine;

namespace Core.InputModule.InputAdapter
{
    /// <summary>
    /// Pointer events already resolved to the board object they hit.
    /// </summary>
    public interface IGameInput
    {
        void OnPointerDown(IInputHandler handler);
        void OnPointerUp(IInputHandler handler);
        void OnPointerClick(IInputHandler handler);
        void OnPointerSwap(IInputHandler handler, Side swapSide);
        void OnPointerMove(IInputHandler handler, Vector3 position);
    }
}
