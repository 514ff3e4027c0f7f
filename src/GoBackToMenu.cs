/*
 * Only while the game screen accepts input, returns to the menu with the current sequence and
 * level index, and ends any hint.
 */
using UnityEngine;

public class GoBackToMenu : MonoBehaviour
{

    void OnClick()
    {
        TryGotoMenu();
    }

    public static void TryGotoMenu()
    {
        if (MenuManager.GameInputEnabled && MenuManager.CurrentScreen == MenuManager.Screens.Game)
        {
            MenuManager.GotoMenu(LevelSequenceController.controller.CurrentLevelSequence, LevelSequenceController.controller.CurrentLevelIndex);
            LevelHintsManager.instance.EndShowHint();
        }
    }
}
