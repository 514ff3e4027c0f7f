using UnityEngine;

/// <summary>
/// Builds the current level of the sequence on the board whenever LevelSequenceController loads one, and points the
/// game camera at it.
/// </summary>
public class GameBuilder : MonoBehaviour
{
	private static GameBuilder instance;

	public static GameBuilder Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GameBuilder)) as GameBuilder;
			}
			return instance;
		}
	}

	public Camera gameCam;

	public Camera GameCam { get { return gameCam; } }

	private void Awake()
	{
		LevelSequenceController.levelLoadedEvent += BuildLevel;
	}

	private void OnDestroy()
	{
		LevelSequenceController.levelLoadedEvent -= BuildLevel;
	}

	private void BuildLevel()
	{
		Board board = Board.board;
		board.GetComponent<LevelProgressMonitor>().StartMonitoring();
		board.GetComponentInChildren<LevelBuilder>().LoadLevel(LevelSequenceController.controller.CurrentLevelData);
		(FindObjectOfType(typeof(CellBackgrounds)) as CellBackgrounds).LevelLoaded();
		gameCam.transform.position = new Vector3(board.transform.position.x, board.transform.position.y, gameCam.transform.position.z);
		gameCam.gameObject.SetActive(true);
	}
}
