/*
 * Forwards movable-handle requests to passTarget and returns that prop's handle.
 */
using UnityEngine;

public class IAmMoveablePassthrough : MonoBehaviour, IAmMovable
{
    public PropBehaviour passTarget;
    public PropHandle GetHandle()
    {
        return passTarget.propHandle;
    }
}
