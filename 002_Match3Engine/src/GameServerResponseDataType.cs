/// <summary>
/// Response payload shape; Empty is 0 and the default value.
/// </summary>
public enum GameServerResponseDataType
{
    Empty,
    JSONClass,
    JSONArray,
    String
}
