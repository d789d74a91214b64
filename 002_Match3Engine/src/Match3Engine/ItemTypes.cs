namespace Match3Engine
{
    /// <summary>
    /// Ids of the collectable items, as goals and the collect panel know them.
    /// </summary>
    public enum BasicType
    {
        Nut = 6,
        Juice = 7,
        JuiceBox = 1003
    }

    public enum ItemType
    {
        RUBY = 25
    }

    public enum CollectItemType
    {
        ColorBottle = 13,
        Cream = 1019
    }

    public enum MatchElementType
    {
        Coin = 12
    }
}
