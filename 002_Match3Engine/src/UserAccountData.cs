/*
 * Snapshot of the ids for the linked social services, read when the object is built and again on
 * each UpdateServicesData call. An id is null while its service is not logged in. IsChanged
 * compares two snapshots by id only, so a new Facebook token with the same user id does not count
 * as a change.
 */
using UnityEngine;
using Facebook.Unity;

public class UserAccountData
{
	public UserAccountData()
	{
		UpdateServicesData();
	}

	public string FBUserId { get; private set; }
	public string FBToken { get; private set; }

	public string GooglePlayId { get; private set; }
	public string GameCenterId { get; private set; }

	public void UpdateServicesData()
	{
		// The login check comes first, so the access token is read only while Facebook reports a
		// session.
		FBUserId = !FacebookActions.IsFacebookLoggedIn() ? null : AccessToken.CurrentAccessToken.UserId;
		FBToken = !FacebookActions.IsFacebookLoggedIn() ? null : AccessToken.CurrentAccessToken.TokenString;
		GooglePlayId = !SocialServicesPlatform.IsAuthenticated() ? null : SocialServicesPlatform.GetLocalUserId();
	}

	public bool IsChanged(UserAccountData other)
	{
		return FBUserId != other.FBUserId || GooglePlayId != other.GooglePlayId || GameCenterId != other.GameCenterId;
	}
}
