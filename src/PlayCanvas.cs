/*
 * Keeps one canvas alive across scene loads; any later copy destroys itself in Awake before
 * registering.
 */
using UnityEngine;
public class PlayCanvas : MonoBehaviour
{

    public static PlayCanvas instance = null;
    // Use this for initialization
    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {

    }
}
