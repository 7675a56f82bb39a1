/*
 * Spins the object 4 degrees about Y per frame, so speed follows frame rate.
 */
using UnityEngine;

public class CoinRotation : MonoBehaviour {
    private void Update()
    {
        transform.Rotate(0, 4, 0);
    }
}
