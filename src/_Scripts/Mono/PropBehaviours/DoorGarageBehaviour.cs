/// <summary>
/// Garage door that inherits its opening logic from DoorBehaviour.
/// </summary>
public class DoorGarageBehaviour : InputDoorBehaviour
{
	public DoorGarageBehaviour()
		: base(PropPrototypeId.DoorGarage)
	{
	}
}
