/*
 * Holds a reference to a PipeBody and has no behaviour of its own.
 */
using UnityEngine;

public class PipeBodySelectionRedirect : MonoBehaviour
{
	public PipeBody redirectTo;
}
