/*
 * Base for login accounts. Subclasses must supply a token and user id; unless they override it, an
 * account counts as active and uses the "Device" server auth type.
 */
using UnityEngine;

public abstract class UserAccount
{
	public UserAccount()
	{
	}

	public virtual bool IsActive()
	{
		return true;
	}

	public abstract string GetToken();

	public abstract string GetUserId();

	public virtual string GetServerAuthType()
	{
		return "Device";
	}
}
