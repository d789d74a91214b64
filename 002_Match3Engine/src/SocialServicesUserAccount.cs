/*
 * Account backed by the platform's social services, with the local user id serving as both token
 * and user id. It is active only while that service is authenticated and keeps the base "Device"
 * auth type.
 */
using UnityEngine;
using Facebook.Unity;

public class SocialServicesUserAccount : UserAccount
{
	public SocialServicesUserAccount()
	{
	}

	public override string GetToken()
	{
		return SocialServicesPlatform.GetLocalUserId();
	}

	public override string GetUserId()
	{
		return SocialServicesPlatform.GetLocalUserId();
	}

	public override bool IsActive()
	{
		return SocialServicesPlatform.IsAuthenticated();
	}
}
