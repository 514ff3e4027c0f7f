using UnityEngine;

/// <summary>
/// The restore-purchases button of the level packs screen, shown only where the screen asks for it.
/// </summary>
public class RestorePurchases : MonoBehaviour
{
}
