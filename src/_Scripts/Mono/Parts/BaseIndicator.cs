/*
 * Shows a bool by turning every direct child of this object on or off, keeping the value in state.
 */
using UnityEngine;

public class BaseIndicator : MonoBehaviour
{
	public bool state;

	public void Init(bool state)
	{
		SetState(state);
	}

	public void SetState(bool state)
	{
		this.state = state;
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(state);
		}
	}
}
