/*
 * Replaces the external-link action with a coming-soon info alert. A helper formats a puzzle
 * address from the current level id as eight uppercase hex digits, the URI-escaped pack name and
 * the level number.
 */
using UnityEngine;
using System;

public class OpenPuzzleLinkButton : OpenExternalLinkButton
{
    static string GetLinkToCurrentPuzzle()
    {

        BoardData boardData = LevelSequenceController.controller.CurrentLevelData;
        string packName = ObjectCache.Instance.menuLevelSequences.GetCurrentPackName();
        string levelNumber = ObjectCache.Instance.menuLevelSequences.GetLevelNumberForCurrentLevel();

        string url = string.Format("http://puzzles.example/puzzle.php?puzzleid={0:X8}&packname={1}&levelnumber={2}", boardData.LevelId, Uri.EscapeDataString(packName), levelNumber);
        return url;
    }

    protected override void OpenExternalLink()
    {
        Alert.ShowInfoAlert(Strings.HintSystemComingSoonHeading, Strings.HintSystemComingSoonMessage, Strings.InfoDialogDismiss);
    }
}
