using UnityEngine;

/// <summary>
/// Deactivates the target at Start, so the target can stay active in the scene while it is being
/// edited.
/// </summary>
public class StartHidden : MonoBehaviour {
    public GameObject target;

	// Use this for initialization
	void Start () {
		HideTarget();
	}

    void HideTarget()
    {
        Debug.Log("should hide the hints popup");
        target.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
