/*
 * Holds an inspector-set array of UIFont references and has no behaviour.
 */
using UnityEngine;

public class FontReferences : MonoBehaviour {
    public UIFont[] fontReferences;
    
}
