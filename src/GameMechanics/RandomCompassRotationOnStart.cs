/*
 * Sets the local yaw to 0, 90 or 180 degrees, from integer Range(0, 3) times 90.
 */
using UnityEngine;

public class RandomCompassRotationOnStart : MonoBehaviour
{
    public void Rotate()
    {
        transform.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 3) * 90, 0);
    }
}
