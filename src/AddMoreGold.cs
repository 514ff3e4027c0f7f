/*
 * When the game screen accepts input, a click records the current level, opens the shop and ends
 * any hint. The notice is hidden one second later.
 */
using UnityEngine;

public class AddMoreGold : MonoBehaviour
{

    void OnClick()
    {
        TryGotoShop();
    }

    public void TryGotoShop()
    {
        if (MenuManager.GameInputEnabled && MenuManager.CurrentScreen == MenuManager.Screens.Game)
        {
            // The shop reads these three values to return to this exact level.
            ShopScreen.needBackToGame = true;
            ShopScreen.seq = LevelSequenceController.controller.CurrentLevelSequence;
            ShopScreen.levelIndex = LevelSequenceController.controller.CurrentLevelIndex;
            MenuManager.GotoShop();
            Debug.Log("TryGotoShop");
            LevelHintsManager.instance.EndShowHint();

            Invoke("HideThis", 1f);
        }
    }

    void HideThis()
    {
        ShowNotice.HideNoticeOfThis();
    }
}
