/// <summary>
/// An object a triple-axis building tween drives by hand.
/// </summary>
public interface ISpecialTweenTarget
{
}
