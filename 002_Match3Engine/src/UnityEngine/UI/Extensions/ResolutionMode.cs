/*
 * Resolution modes: None at 0, then per segment or per line.
 */
namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None = 0,
        PerSegment = 1,
        PerLine = 2,
    }
}
