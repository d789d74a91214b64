/*
 * Base social platform that forwards sign-in state, user id and score reports to
 * UnityEngine.Social.Active. Authenticate does nothing and achievements are off unless a subclass
 * overrides those virtual members.
 */
namespace API.Other
{
    using UnityEngine.SocialPlatforms;

    public class UnityNativeSocialServicesPlatform : ISocialServicePlatform
    {
        public virtual void Authenticate(bool isManually = false)
        { }

        public bool IsAuthenticated()
        {
            return UnityEngine.Social.Active.localUser.authenticated;
        }

        public string GetLocalUserId()
        {
            return UnityEngine.Social.Active.localUser.id;
        }

        public virtual void ReportScore(long score, string board, System.Action<bool> callback)
        {
            UnityEngine.Social.Active.ReportScore(score, board, callback);
        }

        public virtual bool IsAchievementsSupported()
        {
            return false;
        }

        /// <summary>
        /// Throws whenever achievements are unsupported, so callers check IsAchievementsSupported
        /// first or override this method.
        /// </summary>
        public virtual void ReportProgress(SocialServices.AchievementData achievementData, System.Action<bool> callback)
        {
            throw new System.NotSupportedException();
        }
    }
}
