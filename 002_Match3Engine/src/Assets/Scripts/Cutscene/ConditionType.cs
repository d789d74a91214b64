/*
 * Cutscene condition kinds, as an enum that declares no values.
 */
namespace Assets.Scripts.Cutscene
{
    public enum ConditionType
    {
    }
}
