/// <summary>
/// Twin-input double door; its opening logic is inherited from DoorBehaviour.
/// </summary>
public class DoubleDoorTwinInputBehaviour : InputDoorBehaviour
{
	public FluidPrototypeId secondNeeded;

	public DoubleDoorTwinInputBehaviour()
		: base(PropPrototypeId.DoorDoubleTwinInput)
	{
	}
}
