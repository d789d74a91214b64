/*
 * The Platform getter picks the implementation from Application.platform on first use and keeps it
 * in a static field. Every later call, IsAuthenticated and GetLocalUserId included, goes to that
 * same object.
 */
using API.Other;
using UnityEngine;

/// <summary>
/// The device's social platform: Google Play on Android, Game Center on iOS, Unity's own social
/// API elsewhere.
/// </summary>
public static class SocialServicesPlatform
{
    private static ISocialServicePlatform _platform;

    public static ISocialServicePlatform Platform
    {
        get
        {
            // Nothing is built until the first access, and the choice is not revisited afterwards.
            if (_platform == null)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        _platform = new AndroidGooglePlaySocialServicesPlatform();
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        _platform = new IOSGameCenterSocialServicesPlatform();
                        break;
                    // Every other runtime platform, the Unity editor included, uses
                    // UnityNativeSocialServicesPlatform.
                    default:
                        _platform = new UnityNativeSocialServicesPlatform();
                        break;
                }
            }
            return _platform;
        }
    }

    public static bool IsAuthenticated()
    {
        return Platform.IsAuthenticated();
    }

    public static string GetLocalUserId()
    {
        return Platform.GetLocalUserId();
    }
}
