/// <summary>
/// Base for fluid-input doors; neededType defaults to Spark, and opening comes from DoorBehaviour.
/// </summary>
public abstract class InputDoorBehaviour : DoorBehaviour
{
	public FluidPrototypeId neededType = FluidPrototypeId.Spark;

	protected InputDoorBehaviour(PropPrototypeId propPrototypeId)
		: base(propPrototypeId)
	{
	}
}
