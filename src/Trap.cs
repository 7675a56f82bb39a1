/*
 * Holds one trap's active flag and index; the last Trap started becomes the static instance, and
 * Reset deactivates and unparents it.
 */
using UnityEngine;
public class Trap : MonoBehaviour
{
    [HideInInspector]
    public bool trapActive;
    public static Trap instance;
    [HideInInspector]
	public int trapIndex;

    void Start()
    {
        instance = this;
    }

    public void Reset()
    {
        trapActive = false;
        this.transform.parent = null;
    }
}
