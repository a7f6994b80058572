/// <summary>
/// Item-opened hatch; Awake runs the base setup, then readies its open socket.
/// </summary>
public class DoorHatchBehaviour : DoorBehaviour, IOwnParts
{
	public ItemSocket openSocket;

	public DoorHatchBehaviour()
		: base(PropPrototypeId.DoorHatch)
	{
	}

	public override void Awake()
	{
		base.Awake();
		openSocket.Setup(gameObject);
	}
}
