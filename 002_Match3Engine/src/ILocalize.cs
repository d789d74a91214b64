/// <summary>
/// Contract for objects notified through OnLanguageSwitch.
/// </summary>
public interface ILocalize
{
    void OnLanguageSwitch();
}
