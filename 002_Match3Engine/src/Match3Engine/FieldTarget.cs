/*
 * Field target kinds, each given an explicit value from 0 to 5.
 */
namespace Match3Engine
{
    public enum FieldTarget
    {
        Score = 0,
        Timer = 1,
        Jelly = 2,
        Collect = 3,
        HiddenElements = 4,
        CollectJuice = 5,
    }
}
