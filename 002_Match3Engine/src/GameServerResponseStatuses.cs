/// <summary>
/// Response status strings and two numeric error codes, 4 and 100, held as constants.
/// </summary>
public static class GameServerResponseStatuses
{
	public const string STATUS_OK = "ok";
	
	public const string STATUS_ERROR = "error";

    public const string STATUS_WWW_ERROR = "WWWerror";

    public const int INVALID_SIGNATURE_ERROR = 4;

    public const int MISMATCH_ERROR_CODE = 100;
}
