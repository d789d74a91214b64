/// <summary>
/// Base argument type for game events; ValueChangedArgs carries the old and new values.
/// </summary>
public class GameEventArgs
{
	public GameEventArgs()
	{}
}


public class ValueChangedArgs<T> : GameEventArgs
{
	public ValueChangedArgs()
	{}

	public T Old
	{
		get;
		set;
	}

	public T New
	{
		get;
		set;
	}
}
