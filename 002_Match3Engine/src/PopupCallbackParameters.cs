/// <summary>
/// Pop up window custom parameters.
/// </summary>
public struct PopupCallbackParameters
{
	public PopupCallbackType CallbackType { get; set; }
	/// <summary>
	/// This is a struct, so it is copied on assignment. Readers must cast CustomData.
	/// </summary>
	public object CustomData { get; set; }
}
