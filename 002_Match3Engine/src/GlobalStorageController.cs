/// <summary>
/// Lazily created single instance that owns one LocalStorage, built in its constructor and readable
/// by anyone.
/// </summary>
public class GlobalStorageController
{
	private static GlobalStorageController _instance;

	public static GlobalStorageController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GlobalStorageController();
			}
			return _instance;
		}
	}

	public LocalStorage LocalStorage { get; private set; }

	public GlobalStorageController()
	{
		LocalStorage = new LocalStorage();
	}
}
