/*
 * Account backed by the current Facebook access token, which supplies both the token string and
 * the user id. It is active only while Facebook reports the user as logged in, and it uses the
 * "Facebook" auth type.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookUserAccount : UserAccount
{
	public FacebookUserAccount()
	{
	}

	public override string GetToken()
	{
		return AccessToken.CurrentAccessToken.TokenString;
	}

	public override string GetUserId()
	{
		return AccessToken.CurrentAccessToken.UserId;
	}

	public override bool IsActive()
	{
		return FacebookActions.IsFacebookLoggedIn();
	}

	public override string GetServerAuthType()
	{
		return "Facebook";
	}
}
