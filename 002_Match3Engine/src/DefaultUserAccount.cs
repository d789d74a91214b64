/*
 * Account that uses the device's unique identifier as both token and user id. It keeps the base
 * rules: always active, with the "Device" auth type.
 */
using UnityEngine;
using Facebook.Unity;

public class DefaultUserAccount : UserAccount
{
	public DefaultUserAccount()
	{
	}

	public override string GetToken()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public override string GetUserId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
