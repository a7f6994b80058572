/// <summary>
/// Item-opened single door; Awake runs the base setup, then readies its open socket.
/// </summary>
public class DoorSingleItemBehaviour : DoorBehaviour, IOwnParts
{
	public ItemSocket openSocket;

	public DoorSingleItemBehaviour()
		: base(PropPrototypeId.DoorSingleItem)
	{
	}

	public override void Awake()
	{
		base.Awake();
		openSocket.Setup(gameObject);
	}
}
