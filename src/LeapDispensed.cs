using UnityEngine;

/// <summary>
/// A block laid by a leap dispenser.
/// </summary>
public class LeapDispensed : MonoBehaviour
{
}
