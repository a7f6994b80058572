/*
 * Places the attached object at a given position and Euler rotation in one call.
 */
using UnityEngine;

public class PlayerObject : MonoBehaviour
{
    public void teleport(Vector3 position, Vector3 eulerRotation)
    {
        transform.position = position;
        transform.eulerAngles = eulerRotation;
    }
}
