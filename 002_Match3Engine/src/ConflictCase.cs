/*
 * Inputs and results of one save resolution; GetSyncAccount picks the account whose server save
 * gets loaded.
 */
using System;

public class ConflictCase
{
	public GameServerAccount account;

	public Action<ResolveResult> callback;

	public SaveUserData localState;

	public SaveResponce serverSave;

	public BaseResolverBehaviour behaviour;

	public bool IsInitialConflictCase;

	public virtual GameServerAccount GetSyncAccount()
	{
		return this.account;
	}
}
