namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Bubble icons: each name is a sprite under UI/BubbleIcons. The cutscene assets pick them.
    /// </summary>
    public enum Icon
    {
    }
}
