using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {
	
	public float time = 1.0f;
	
	// Use this for initialization
	private void Start() {
		// Destroys the whole GameObject time seconds after Start.
		Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	private void Update() {
		
	}
}
