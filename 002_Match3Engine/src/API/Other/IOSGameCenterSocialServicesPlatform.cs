/*
 * iOS social platform that claims achievement support but neither signs in nor reports anything.
 * Authenticate is empty, and ReportProgress only answers with success.
 */
namespace API.Other
{
    public class IOSGameCenterSocialServicesPlatform : UnityNativeSocialServicesPlatform
    {
        public override void Authenticate(bool isManually = false)
        { }

        public override bool IsAchievementsSupported()
        {
            return true;
        }

        public override void ReportProgress(SocialServices.AchievementData achievementData, System.Action<bool> callback)
        {
            // Callers get true at once, so a reported achievement always looks accepted.
            callback.Invoke(true);
        }
    }
}
