/*
 * Waits until the end of the first frame after Start, then marks the required UILabel as changed
 * once.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class WaitAndFixLabel : MonoBehaviour {

    void Start() {
        StartCoroutine(FixLabel());
    }

    IEnumerator FixLabel() {
        yield return new WaitForEndOfFrame();
        GetComponent<UILabel>().MarkAsChanged();
    }

}
