/// <summary>
/// Item-opened garage door; Awake runs the base setup, then readies its open socket.
/// </summary>
public class DoorGarageItemBehaviour : DoorBehaviour, IOwnParts
{
	public ItemSocket openSocket;

	public DoorGarageItemBehaviour()
		: base(PropPrototypeId.DoorGarageItem)
	{
	}

	public override void Awake()
	{
		base.Awake();
		openSocket.Setup(gameObject);
	}
}
