namespace Match3Engine
{
    public enum Match3Type
    {
        /// <summary>
        /// Default is 0, so an unset Match3Type field reads as Default.
        /// </summary>
        Default,
        Area,
        Additional, 
        Event,
        Training,
        Business,
        Puzzle,
        Hinter,
        // Older names of the main-chain level type, still used by a few callers.
        Main = Default,
        Level = Default
    }
}
