/*
 * Central set of server operation names, path fragments, timing values and authorization scheme
 * names for network requests. It also has helpers for the server key bytes, the base URL and
 * platform strings. The base URL comes from the general settings through ResourceManager, while
 * the bundle and platform types are fixed strings.
 */
using System.Text;

public static class ConstantsNetwork {
	// api
	public const string ADD_API_REQUEST = "api/?op=";

	public const string BUNDLES = "bundles";
	public const string GET_SAVES = "state.load";
	public const string UPLOAD_SAVES = "state.save";
	public const string CHECK = "state.check";
	public const string EVENTS = "events.list.authorize";
	public const string BUNDLES_LOAD = "bundles/";
	public const string BUNDLES_PATH = "v2-bundles/";
	public const string NEW_API_REQUEST = "v2/";
	public const string SPECIAL_OFFERS = "offers.list";
	public const string VERSIONS = "versions";
	public const string FB_NOTIFICATIONS = "notifications.enqueue";
	public const string LINK_LOGIN = "link.login";

	public const string LINK_SERVICE = "link.service";

	public const string TRACK_EVENT = "track";

	public const string TRACK_DEPOSIT = "track.deposit";

	public const string TRACK_OFFLINE = "track.offline";

	public const int BACKOFFICE_VERSION = 3;

	public const string GIFTS_INCOMING = "gifts.list";
	public const string GIFTS_SEND = "gifts.send";
	public const string GIFTS_ACCEPT = "gifts.accept";

	// timers
	public const int AUTO_CHECKER_DEFAULT_INTERVAL = 30;
	public const int SERVER_UPDATE_INTERVAL = 140;
	public const int MAX_SERVER_TIME_SPAN = 40;

	public const string FACEBOOK_AUTH = "Facebook";
	public const string BEARER_AUTH = "Bearer";
	public const string SESSION_AUTH = "Session";

	private const string SKEY = "YOUR_SERVER_KEY";

	/// <summary>
	/// Filled on the first call, after which every call returns the same array instance, so a
	/// caller that changes its bytes changes them for all callers.
	/// </summary>
	private static byte[] _sKeyBytes;

	public static byte[] GetServerKeyBytes()
	{
		if (_sKeyBytes == null)
		{
			_sKeyBytes = Encoding.UTF8.GetBytes(SKEY);
		}
		return _sKeyBytes;
	}

	public static string GetBaseURL()
	{
		return ResourceManager.GetGeneralSettings().GetBaseURL();
	}

	public static string GetBundleType()
	{
		// Both types are fixed to android, and BundlesStorage puts the bundle type into each
		// bundle URL.
		return "android";
	}

	public static string GetPlatformType()
	{
		return "android";
	}

}
