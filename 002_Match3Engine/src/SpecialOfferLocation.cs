using System;

/// <summary>
/// Where an offer is shown. The server names it by its member name, in any case.
/// </summary>
[Flags]
public enum SpecialOfferLocation
{
    Default = 1,
    Game = 2,
    Bank = 4,
    BankBoosters = 8,
    BankPack = 16,
    NoLives = 32,
    DefaultOrNoLives = Default | NoLives
}
