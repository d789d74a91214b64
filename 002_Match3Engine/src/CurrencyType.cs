/// <summary>
/// Money aliases RealMoney at 0; GameMoney is 1 and Group is 2.
/// </summary>
public enum CurrencyType
{
    RealMoney,
    Money = RealMoney,
    GameMoney,
    Group
}
