/*
 * Moves the object along its own forward axis at speed units per second, scaled by Time.timeScale
 * through deltaTime.
 */
using UnityEngine;

public class MoveAlone : MonoBehaviour {

    public float speed = 5;

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
	void Update () {
        
        transform.position += transform.forward * (speed * Time.deltaTime);
    }
}
