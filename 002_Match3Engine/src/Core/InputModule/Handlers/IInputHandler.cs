using Match3Engine;
using UnityEngine;

namespace Core.InputModule.Handlers
{
    /// <summary>
    /// A board object under the pointer; it hands each pointer event to the current visitor.
    /// </summary>
    public interface IInputHandler
    {
        void OnPointerDown(IHandlerVisitor visitor);
        void OnPointerUp(IHandlerVisitor visitor);
        void OnPointerClick(IHandlerVisitor visitor);
        void OnPointerSwap(IHandlerVisitor visitor, Side swapSide);
        void OnPointerMove(IHandlerVisitor visitor, Vector3 position);
    }
}
