/// <summary>
/// Direction of a scriptable building tween: To goes from the start value to the changed one.
/// </summary>
public enum MovementType
{
    To,
    From
}
