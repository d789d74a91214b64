/// <summary>
/// Authorization kinds; Device is 0 and therefore the default value.
/// </summary>
public enum GameServerAuthType
{
    Device,
    Facebook,
    Bearer,
    Session
}
