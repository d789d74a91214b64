using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
    /// <summary>
    /// Base Class for all text based components.
    /// </summary>
    public interface ITextElement
    {
        Material sharedMaterial { get; }

        /// <summary>
        /// Takes a CanvasUpdate stage, matching the signature of Unity's ICanvasElement.Rebuild.
        /// </summary>
        void Rebuild(CanvasUpdate update);

        int GetInstanceID();
    }
}
