/// <summary>
/// Conflict case that loads and syncs the conflicting account's server save, not the user's.
/// </summary>
public class AccountsConflictCase : ConflictCase
{
	public GameServerAccount conflictAccount;

	public string reason;

	public override GameServerAccount GetSyncAccount()
	{
		return this.conflictAccount;
	}
}
