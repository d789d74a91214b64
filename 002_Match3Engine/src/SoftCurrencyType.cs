/// <summary>
/// In-game currencies. The numbers are the keys of ProgressData.Currency in saves, so new values go
/// at the end.
/// </summary>
public enum SoftCurrencyType
{
    Coins,
    Stars,
    Energy,
    Keys,
    Halloween2018,
    UnlimitedLives,
    Star,
    Meow,
    Gold
}
