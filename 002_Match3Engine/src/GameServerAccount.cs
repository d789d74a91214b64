/*
 * Holds a game-server identity (id, bearer token and session), its linking state and save
 * bookkeeping. StartLinking moves the state to Linking and SetLinked moves it to Linked; the
 * constructor starts at Linked only when a non-empty session is passed. IsAuthorized and
 * GetAuthorizationString pick the credential for an auth type, and the Facebook case reads the
 * SDK's current access token.
 */
using Facebook.Unity;

public class GameServerAccount : IGameServerCredentials
{
	public AccountLinkingState LinkingState { get; private set; }

	public GameServerAuthType AuthType { get; private set; }

	public string Id { get; private set; }

	public string Token { get; private set; }

	public string Session { get; private set; }

	public string SaveDate { get; set; }

	public SaveRequest DelayedSaveRequestBody { get; set; }

	public SaveRequest InProgressSaveRequestBody { get; set; }

	public GameServerAccount(string id, string token, string session = null)
	{
		Id = id;
		Token = token;
		Session = session;
		LinkingState = ((!string.IsNullOrEmpty(session)) ? AccountLinkingState.Linked : AccountLinkingState.NotLinked);
		SaveDate = null;
	}

	public void StartLinking()
	{
		LinkingState = AccountLinkingState.Linking;
	}

	public void SetLinked(string session)
	{
		LinkingState = AccountLinkingState.Linked;
		Session = session;
	}

	/// <summary>
	/// Session is kept, so IsAuthorized(Session) can still be true after unlinking.
	/// </summary>
	public void Unlink()
	{
		LinkingState = AccountLinkingState.NotLinked;
	}

	/// <summary>
	/// SaveDate starts null, so the account counts as synchronized only after a save date is
	/// assigned.
	/// </summary>
	public bool IsSynchronized()
	{
		return SaveDate != null;
	}

	public bool IsAuthorized(GameServerAuthType authType)
	{
		bool result = authType switch
		{
			GameServerAuthType.Bearer => !string.IsNullOrEmpty(Token), 
			GameServerAuthType.Session => !string.IsNullOrEmpty(Session), 
			GameServerAuthType.Facebook => FacebookActions.IsFacebookLoggedIn(), 
			_ => false, 
		};
		return result;
	}

	/// <summary>
	/// Returns a header value such as "Session abc". Unknown types yield null, and so does Facebook
	/// when logged out.
	/// </summary>
	public string GetAuthorizationString(GameServerAuthType authType = GameServerAuthType.Session)
	{
		string result = authType switch
		{
			GameServerAuthType.Bearer => "Bearer " + Token, 
			GameServerAuthType.Session => "Session " + Session, 
			GameServerAuthType.Facebook => FacebookActions.IsFacebookLoggedIn() ? ("Facebook " + AccessToken.CurrentAccessToken.TokenString) : null, 
			_ => null, 
		};
		return result;
	}

	public void UpdateSessionId(string newSessionId)
	{
		Session = newSessionId;
	}
}
