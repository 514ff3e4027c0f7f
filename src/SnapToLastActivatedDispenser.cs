using UnityEngine;

/// <summary>
/// Keeps the undo control on the last activated dispenser, and at its home while there is none.
/// </summary>
public class SnapToLastActivatedDispenser : MonoBehaviour
{
	private Vector3 home;

	private void Awake()
	{
		home = transform.localPosition;
	}

	private void Update()
	{
		Dispenser last = Board.board.LastActivatedDispenser;
		if (last != null)
		{
			transform.position = last.transform.position;
		}
		else
		{
			Reset();
		}
	}

	public void Reset()
	{
		transform.localPosition = home;
	}
}
