/*
 * Decides each time the object is enabled whether to show a resume button. It finds the last level
 * entered in the menu's level sequences, then targets that level if it is not completed, or else
 * the next incomplete level after it in the same sequence. The chosen sequence and index are kept
 * in fields for OnClick to open the game; when nothing qualifies, the object deactivates itself.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour {

    public MenuLevelSequences menuLevelSequences;

    private LevelSequence targetLevelSequence;
    private int targetLevelIndex = -1;

    void OnEnable() {
        bool attemptToShowResumeButton = false;

        // An id of 0 means no last level is recorded, so the button stays hidden.
        int targetLevelId = UserData.GetLastLevelIdEntered();
        if (targetLevelId != 0) {
            LevelSequence[] levelSequences = menuLevelSequences.levelSequences;
            LevelSequence targetSequenceForLastLevelEntered = null;
            int targetLevelIdx = -1;

            bool foundLastLevelEntered = false;
            // Scans every sequence in order and stops at the first board whose LevelId matches; a
            // level absent from all sequences leaves the button hidden.
            for (int i = 0; i < levelSequences.Length; i++) {
                LevelSequence levelSequence = levelSequences[i];
                for (int j = 0; j < levelSequence.boardData.Length; j++) {
                    SavedBoardData data = levelSequence.boardData[j];
                    if (data.data.LevelId == targetLevelId) {
                        targetSequenceForLastLevelEntered = levelSequence;
                        targetLevelIdx = j;
                        foundLastLevelEntered = true;
                        break;
                    }
                }
                if (foundLastLevelEntered) {
                    break;
                }
            }

            if (foundLastLevelEntered) {
                // Example: the last level at index 2 is completed, index 3 is completed and index
                // 4 is not, so the target becomes index 4; if every later level is completed,
                // nothing is shown.
                if (UserData.HasCompletedLevel(targetLevelId)) {
                    int nextIncompleteLevelIndex = GetNextIncompletedLevelIndexInLevelSequence(targetSequenceForLastLevelEntered, targetLevelIdx);
                    if (nextIncompleteLevelIndex != -1) {
                        targetLevelSequence = targetSequenceForLastLevelEntered;
                        targetLevelIndex = nextIncompleteLevelIndex;
                        attemptToShowResumeButton = true;
                    } else {
                        attemptToShowResumeButton = false;
                    }
                } else {
                    attemptToShowResumeButton = true;
                    targetLevelSequence = targetSequenceForLastLevelEntered;
                    targetLevelIndex = targetLevelIdx;
                }
            }
        }

        if (attemptToShowResumeButton) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
        }
    }

    private int GetNextIncompletedLevelIndexInLevelSequence(LevelSequence seq, int boardDataIndex) {
        // Starts after the given index, so the entry level itself is never returned; -1 means no
        // incomplete level remains.
        for (int i = (boardDataIndex + 1); i < seq.boardData.Length; i++) {
            int levelId = seq.boardData[i].data.LevelId;
            if (!UserData.HasCompletedLevel(levelId)) {
                return i;
            }
        }

        return -1;
    }

    void OnClick() {
        if (MenuManager.TitleScreenInputEnabled) {
            MenuManager.GotoGame(targetLevelSequence, targetLevelIndex, true);
        }
    }

}
