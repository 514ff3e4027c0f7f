/*
 * Makes the attached label pixel perfect once at start, then removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class PixelPerfectLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<UILabel>().MakePixelPerfect();
        Destroy( this );
	}

}
