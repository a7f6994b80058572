/*
 * Openable container prop whose optional open socket is set up on enable and refreshed each frame
 * while its world prop exists.
 */
using UnityEngine;

public class OpenableBehavior : PropBehaviour, IOwnParts
{
	public ItemSocket openSocket;

	public OpenableBehavior(PropPrototypeId id)
		: base(id)
	{
	}

	public override void OnEnable()
	{
		if (openSocket != null)
		{
			openSocket.Setup(gameObject);
		}
	}

	public override void Update()
	{
		if (openSocket == null)
		{
			return;
		}
		unsafe
		{
			if (SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId) != null)
			{
				openSocket.UpdateVisuals();
			}
		}
	}
}
