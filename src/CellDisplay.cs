using UnityEngine;

/// <summary>
/// A usable cell's tile; its MarkCellAsUsed shows a failed swipe's replay on it.
/// </summary>
public class CellDisplay : MonoBehaviour
{
}
