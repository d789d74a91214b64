// Stand-in for the devtodev SDK editor's platform list (DTDEditor.DTDPlatform), used by the game's DTDCredentials.
namespace DTDEditor
{
    public enum DTDPlatform
    {
        Android,
        IOS,
        MacOS,
        Windows,
        WebGL
    }
}
