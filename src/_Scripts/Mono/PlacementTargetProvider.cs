/*
 * Reports placement on this object. Hit points and normals pass through unchanged, and the flags
 * check passes only when every needed type is allowed, so None always passes.
 */
using System;
using UnityEngine;

public class PlacementTargetProvider : MonoBehaviour
{
	[Flags]
	public enum PlacementTypes
	{
		None = 0,
		Pipes = 1
	}

	public PlacementTypes AllowedPlacementTypes;

	public Vector3 GetPlacementNormal(Vector3 hitNormal)
	{
		return hitNormal;
	}

	public Vector3 GetPlacementPosition(Vector3 hitPoint)
	{
		return hitPoint;
	}

	public bool CanNeededBePlacedHere(PlacementTypes needed)
	{
		return (AllowedPlacementTypes & needed) == needed;
	}
}
