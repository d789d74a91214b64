using System;

public static class CurrencyTypeExtensions
{
    /// <summary>
    /// The server names the type by its member name, in any case; an unknown name throws.
    /// </summary>
    public static CurrencyType GetCurrencyType(this string type)
    {
        return (CurrencyType)Enum.Parse(typeof(CurrencyType), type, true);
    }
}
