/*
 * Holds a single float state that SetState overwrites.
 */
using UnityEngine;

public class BaseContinuousIndicator : MonoBehaviour
{
	public float state;

	public void SetState(float state)
	{
		this.state = state;
	}
}
