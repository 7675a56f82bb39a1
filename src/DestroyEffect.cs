using UnityEngine;

public class DestroyEffect : MonoBehaviour {
	public float time = 0;
	// Use this for initialization
	void Start () {
		Destroy(gameObject , time);
	}
}
