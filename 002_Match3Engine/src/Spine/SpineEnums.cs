/*
 * Spine runtime enumerations, each member given an explicit integer value.
 */
namespace Spine
{
    public enum BlendMode
    {
        Normal = 0,
        Additive = 1,
        Multiply = 2,
        Screen = 3,
    }

    public enum MixDirection
    {
        In = 0,
        Out = 1,
    }

    public enum MixPose
    {
        Setup = 0,
        Current = 1,
        CurrentLayered = 2,
    }

    public enum PositionMode
    {
        Fixed = 0,
        Percent = 1,
    }

    public enum RotateMode
    {
        Tangent = 0,
        Chain = 1,
        ChainScale = 2,
    }

    public enum SpacingMode
    {
        Length = 0,
        Fixed = 1,
        Percent = 2,
    }

    public enum TextureWrap
    {
        MirroredRepeat = 0,
        ClampToEdge = 1,
        Repeat = 2,
    }

    /// <summary>
    /// The Flags attribute makes values bit sets: OnlyTranslation 7 is 1|2|4 and
    /// NoScaleOrReflection 6 is 2|4, while bit 4 has no member of its own.
    /// </summary>
    [System.Flags]
    public enum TransformMode
    {
        Normal = 0,
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6,
    }
}
