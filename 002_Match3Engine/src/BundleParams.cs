/// <summary>
/// Bundle description record; a default instance has null names, zero numbers and isExist false.
/// </summary>
public struct BundleParams
{
    public string name;

    public string fileName;

    public int version;

    public int filesize;

    public uint crc;

    public int fullVersion;

    public bool isExist;
}
