using System;
using UnityEngine.SocialPlatforms;

public interface ISocialServicePlatform
{
    bool IsAuthenticated();

    /// <summary>
    /// Вызывает авторизацию пользователя в социальной сети. Колбек вызывается в методе социальной сети АЛЬВСНЕГДА
    /// </summary>
    /// <param name="isManually">если передано значение false  - сработает автовход = true</param>
    void Authenticate(bool isManually = false);

    string GetLocalUserId();

    void ReportScore(long score, string board, Action<bool> callback);

    bool IsAchievementsSupported();

    /// <summary>
    /// Check IsAchievementsSupported before calling. The callback's bool reports success.
    /// </summary>
    void ReportProgress(SocialServices.AchievementData achievementData, Action<bool> callback);
}
