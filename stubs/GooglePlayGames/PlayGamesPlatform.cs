// Stand-in for the Google Play Games plugin for Unity. Nobody is ever signed in: Authenticate answers false.
using System;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }
    }

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

        /// <summary>
        /// Only returns Instance, whereas the real Activate also makes the platform Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void SignOut() { }
    }
}
