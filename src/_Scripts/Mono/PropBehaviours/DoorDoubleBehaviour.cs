/// <summary>
/// Double door that inherits its opening logic from DoorBehaviour.
/// </summary>
public class DoorDoubleBehaviour : InputDoorBehaviour
{
	public DoorDoubleBehaviour()
		: base(PropPrototypeId.DoorDouble)
	{
	}
}
