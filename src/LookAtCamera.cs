/*
 * Turns the object each frame to face the camera tagged MainCamera, and does nothing while no such
 * camera exists.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (Camera.main)
        {
            transform.LookAt(Camera.main.transform);
        }
    }
}
