/// <summary>
/// Single door that inherits its opening logic from DoorBehaviour.
/// </summary>
public class DoorSingleBehaviour : InputDoorBehaviour
{
	public DoorSingleBehaviour()
		: base(PropPrototypeId.DoorSingle)
	{
	}
}
