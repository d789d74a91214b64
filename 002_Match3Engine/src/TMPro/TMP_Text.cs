using System;
using System.Runtime.CompilerServices;
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Determines how the Caret and Highlight are positioned with Hanging Punctuation (Left, Right or None).
    /// </summary>
    public enum CaretPosition { None, Left, Right }

    /// <summary>
    /// Compute distances event types
    /// </summary>
    public enum Compute_DistanceTransform_EventTypes { Processing, Completed }

    /// <summary>
    /// Sort Vertex Attributes of each character according to depth, normal or reverse.
    /// </summary>
    public enum VertexSortingOrder { Normal = 0, Reverse = 1, Depth = 2 }

    /// <summary>
    /// Text Rendering Flags
    /// </summary>
    public enum TextRenderFlags { DontRender = 0, Render = 0xFF }

    /// <summary>
    /// Texture mapping options.
    /// </summary>
    public enum TextureMappingOptions { Character = 0, Line = 1, Paragraph = 2, MatchAspect = 3 }
        
    /// <summary>
    /// Mode of operation for the mask
    /// </summary>
    public enum MaskingOffsetMode { Percentage = 0, Pixel = 1 }
        
    /// <summary>
    /// Value that can be tweened over time.
    /// </summary>
    internal interface ITweenValue
    {
        /// <summary>
        /// The interface is internal, so implementers must be in the same assembly.
        /// </summary>
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        /// <summary>
        /// duration and ignoreTimeScale are read-only, so a tween cannot change them through this
        /// interface.
        /// </summary>
        float duration { get; }
        bool ValidTarget();
    }
}
