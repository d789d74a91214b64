/*
 * Android social platform. Sign-in goes through GplayServices.InitAndConnect, achievements are
 * reported as supported, and each achievement report goes to Unity's active social platform under
 * the entry's GplayId.
 */
namespace API.Other
{
    public class AndroidGooglePlaySocialServicesPlatform : UnityNativeSocialServicesPlatform
    {
        public override void Authenticate(bool isManually = false)
        {
            GplayServices.InitAndConnect(isManually, null);
        }

        public override bool IsAchievementsSupported()
        {
            return true;
        }

        public override void ReportProgress(SocialServices.AchievementData achievementData, System.Action<bool> callback)
        {
            // Progress is always sent as 100 percent, so a report completes the achievement rather
            // than advancing it part way.
            UnityEngine.Social.Active.ReportProgress(achievementData.GplayId, 100d, callback);
        }
    }
}
