using UnityEngine;

public class ResetGameProgress : MonoBehaviour
{
    public MenuLevelSequences menuLevelSequences;
    
    /// <summary>
    /// Reset is Unity's editor message, sent when the component is added or reset in the Inspector,
    /// not at runtime. Unity clears the fields before it, so the sequences are looked up.
    /// </summary>
    void Reset()
    {
        menuLevelSequences = FindObjectOfType(typeof(MenuLevelSequences)) as MenuLevelSequences;
        UserData.ClearLastLevelIdEntered();
        
        for (int i = 0; i < menuLevelSequences.levelSequences.Length; i++ )
        {
            foreach (int levelId in menuLevelSequences.levelSequences[i].GetAllLevelIds())
            {
                // Only levels already seen are marked incomplete.
                if (LevelProgressMonitor.HasSeenLevel(levelId))
                {
                    LevelProgressMonitor.MarkLevelIncomplete(levelId);
                }
            }
        }
    }
}
