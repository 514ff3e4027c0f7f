/*
 * Opens the shop on click, but only from the level-packs screen while menu input is enabled.
 */
using UnityEngine;

public class GotoShopButton : MonoBehaviour
{
    void OnClick()
    {
        if (MenuManager.MenuInputEnabled && MenuManager.CurrentScreen == MenuManager.Screens.LevelPacks)
        {
            MenuManager.GotoShop();
        }
    }
}
