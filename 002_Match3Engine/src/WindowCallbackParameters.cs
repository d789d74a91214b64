/// <summary>
/// Result passed to window callbacks: a callback type plus optional custom data.
/// </summary>
public struct WindowCallbackParameters
{
	public WindowCallbackType CallbackType {get;set;}
	public object CustomData {get;set;}
}
