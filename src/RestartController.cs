using UnityEngine;

/// <summary>
/// Restarts the level: every move taken back, the shown step hints ended and the attempt counted.
/// </summary>
public class RestartController : MonoBehaviour
{
	private static RestartController instance;

	public static RestartController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(RestartController)) as RestartController;
			}
			return instance;
		}
	}

	private bool sliderActivating;

	public bool IsSliderActivating { get { return sliderActivating; } }

	public void SetSliderActivating(bool activating)
	{
		sliderActivating = activating;
	}

	/// <summary>
	/// There are moves to take back and the level is not completing.
	/// </summary>
	public bool CanRestart()
	{
		return Board.board.CanPerformUndo() && !Board.board.GetComponent<LevelProgressMonitor>().IsCompleting;
	}

	public void PerformRestart()
	{
		if (CanRestart())
		{
			Board.board.PerformRestart();
			LevelHintsManager.instance.OnRestartLevel();
			SkipManager.instance.AddCurrentAmount();
		}
	}
}
