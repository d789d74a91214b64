/*
 * Holds the serialized settings of a build and exposes them through getters. DebugMode merges the
 * asset's debug flag with the runtime server flag.
 */
using UnityEngine;

/// <summary>
/// Build-wide settings read from Resources (GameConstants.PATH_TO_GENERAL_SETTINGS). The server
/// flags are switched at login from the server's reply and are not saved.
/// </summary>
public class GeneralSettings : ScriptableObject
{
    public enum Environment
    {
        Development,
        Office,
        Production
    }

    public Environment environment;

    [SerializeField]
    private string baseURL;

    [SerializeField]
    private string abURL;

    [SerializeField]
    private bool debugMode;

    [System.NonSerialized]
    public bool serverDebugMode;

    [System.NonSerialized]
    public bool serverTestMode;

    public int MajorBundleVersionInt;

    public int androidVersionCode;

    public string plasticChangesetVersion;

    public int cacheExpirationDelay;

    public bool DontEncryptLocalSaves;

    public bool DebugMode
    {
        // True if either flag is set, so the server can switch debug on but cannot switch off a
        // build's own debugMode.
        get { return debugMode || serverDebugMode; }
    }

    public bool IsProductionBuild()
    {
        // Development and Office both count as non-production.
        return environment == Environment.Production;
    }

    public string GetBaseURL()
    {
        return baseURL;
    }

    public string GetABURL()
    {
        return abURL;
    }

    public int GetBuildNumber()
    {
        // The build number is the Android version code on every platform, since there is no
        // platform check.
        return androidVersionCode;
    }
}
