/*
 * Sets up the title screen on Awake. It loads a saved board through the board's LevelBuilder,
 * spawns a camera offset over it and five start dispensers on cells (0,1) to (0,5), and records
 * the spawned objects so Destruct can remove them and tear the board down. When the level monitor
 * reports every dispenser activated, it clears the level-pack scroll position, disables menu and
 * game input, and fades the listed widgets out. Motifs are destroyed when the last visited pack
 * matches one of the listed short names.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TitleScreenGameBuilder : MonoBehaviour {
	
	public SavedBoardData titleScreenBoardData;
	public TitleStartDispensed titleStartDispensedPrefab;
	public Camera mainCameraPrefab;
	
	public Vector2 xyCameraOffset = new Vector2(0, 85); // where to center the camera on the board
	public float boardCameraDepth = 4; // to render under the NGUI cameras
	
	private List<UnityEngine.Object> toDestroy = new List<UnityEngine.Object>();
	
	public UIWidget[] widgetsToFadeOut;
	public UIButton[] buttonsToDisable;
	public GameObject[] motifs;

    public string[] packShortNameIdsToDestroyMotifsOn = new string[] { "pack5", "pack6", "pack7" };

    private CellBackgrounds cellBackgrounds;

	protected void Awake() {
		Build();
        LevelProgressMonitor.allDispensersActivated += this.RemoveButtons;
        ScreenViewMetricEvent.PostScreenViewEvent(ScreenViewMetricEvent.SCREEN.TITLE_SCREEN);
	}

	void OnDestroy() {
        LevelProgressMonitor.allDispensersActivated -= this.RemoveButtons;
    }

    private void RemoveButtons() {
        LevelPacksScreen.ClearScrollPosition();
        MenuManager.DisableMenuInput();
        MenuManager.DisableGameInput();
        StartCoroutine(FadeOutButtons());
    }

    private IEnumerator FadeOutButtons() {
        // Alpha follows elapsed time, e.g. at 0.15 s it is Lerp(1, 0, 0.5) = 0.5; buttons are
        // disabled before any fading starts.
        float duration = 0.3f;
        float time = 0;

        foreach (UIButton buttonToDisable in buttonsToDisable) {
            if(buttonToDisable != null) {
                buttonToDisable.enabled = false;
            }
        }

        while (time < duration) {
            time += Time.deltaTime;
                for (int i = 0; i < widgetsToFadeOut.Length; ++i) {
                    widgetsToFadeOut[i].alpha = Mathf.Lerp(1, 0, Mathf.Clamp01(time/duration));
                    widgetsToFadeOut[i].MarkAsChanged();
                }
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < widgetsToFadeOut.Length; ++i) {
            widgetsToFadeOut[i].alpha = 0;
            widgetsToFadeOut[i].MarkAsChanged();
        }
    }
	
	private void CheckToDestroyMotifs() {
        string shortNameId = UserData.GetLastPackVisitedShortNameId();
        // A null or empty name leaves the motifs in place.
        if (string.IsNullOrEmpty(shortNameId)) {
            return;
        }
        // Matching is an exact, case-sensitive comparison; a repeat match is harmless because
        // DestroyMotifs nulls each entry it destroys.
        foreach (string lastPackIdName in packShortNameIdsToDestroyMotifsOn) {
            if (lastPackIdName.Equals(shortNameId)) {
                this.DestroyMotifs();
            }
        }
    }
	
	private void DestroyMotifs() {
		for(int i = 0; i < motifs.Length; i++) {
			if(motifs[i] != null) {
				Destroy(motifs[i]);
				motifs[i] = null;
			}
		}
	}
	
	private void Build() {
		CheckToDestroyMotifs();
		GameObject handObject = GameObject.FindGameObjectWithTag("HandyHint");
        HandyHint handyHint  = handObject == null ? null : handObject.GetComponentInChildren<HandyHint>();
        if (handyHint != null) {
            handyHint.InteruptHandHint();
        }

        // Found before the level loads, and told about it through LevelLoaded only after the
        // dispensers exist.
        cellBackgrounds = FindObjectOfType(typeof(CellBackgrounds)) as CellBackgrounds;
		
		Camera mainCam = Instantiate(mainCameraPrefab) as Camera;
        toDestroy.Add(mainCam.gameObject);
		
		Board board = Board.board;
        board.GetComponent<LevelProgressMonitor>().StartMonitoring();

        LevelBuilder builder = board.GetComponentInChildren<LevelBuilder>();
        builder.LoadLevel(titleScreenBoardData.data);
		
		mainCam.gameObject.SetActive(true);
		mainCam.depth = boardCameraDepth;
		
		// Adds the offset to the prefab's position, e.g. the default (0, 85) raises the camera 85
		// units and leaves x unchanged.
		Vector3 mainCamPosition = mainCam.transform.position;
		mainCamPosition.x += xyCameraOffset.x;
		mainCamPosition.y += xyCameraOffset.y;
		mainCam.transform.position = mainCamPosition;
		
		int totalToMake = 5;
		// i runs from 1 to 5, giving each dispenser a row and the num it later turns into a
		// letter.
		for (int i = 1; i <= totalToMake; ++i) {
			TitleStartDispensed dispenser = Instantiate(titleStartDispensedPrefab) as TitleStartDispensed;
			Cell cell = board.GetCell(0, i) as Cell;
			dispenser.gameObject.transform.position = board.GetCellPosition(new Coords(0, i));
			dispenser.cell = cell;
			dispenser.num = i;
			
			dispenser.FixScale(mainCam);
            toDestroy.Add(dispenser.gameObject);
       }
		
		cellBackgrounds.LevelLoaded();
		
		if(handyHint != null)
			handyHint.CheckToRetriggerHandHint();
	}
	
	public void Destruct()
	{
		foreach(UnityEngine.Object obj in toDestroy)
			GameObject.Destroy(obj);
		Board.board.TearDownBoard();
	}
}
