/// <summary>
/// Item-opened maintenance door; Awake runs the base setup, then readies its socket.
/// </summary>
public class DoorMaintBehaviour : DoorBehaviour, IOwnParts
{
	public ItemSocket openSocket;

	public DoorMaintBehaviour()
		: base(PropPrototypeId.DoorMaint)
	{
	}

	public override void Awake()
	{
		base.Awake();
		openSocket.Setup(gameObject);
	}
}
