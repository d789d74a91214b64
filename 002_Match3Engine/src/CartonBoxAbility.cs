/*
 * A block ability that sets block id 1016 after base initialization.
 */
using Match3Engine.Abilities;

public class CartonBoxAbility : BlockAbility
{
	public override void Initialize(int power)
	{
		base.Initialize(power);
		_blockId = 1016;
	}
	public override void Attack()
	{
		base.Attack();
	}
}
