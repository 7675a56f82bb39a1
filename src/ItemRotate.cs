/*
 * Plays or stops the CoinAnimation clip on the attached Animation.
 */
using UnityEngine;

public class ItemRotate : MonoBehaviour
{
    public void PlayCoin()
    {
        GetComponent<Animation>().Play("CoinAnimation");
    }

    public void Reset()
    {
        GetComponent<Animation>().Stop();
    }
}
