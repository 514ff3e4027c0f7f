/*
 * Builds one icon per board in a level sequence and shows each as completed or not. The first
 * board uses the assigned icon; later boards clone it and both its sprites, spaced by twice the
 * UITable padding. Build ends with the shared update that RefreshIconsForLevelSequence runs, and
 * refresh needs build to have filled levelIcons first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelIconBuilder : MonoBehaviour
{
	public LevelIcon			levelIcon;
    /// <summary>
    /// Filled by BuildIconsForLevelSequence and indexed like levelSeq.boardData; null until a build
    /// has run.
    /// </summary>
    private List<LevelIcon>     levelIcons;

    public void BuildIconsForLevelSequence (LevelSequence levelSeq)
    {
        levelIcons = new List<LevelIcon> ();
        
        float widthOffset = 0f;
        float heightOffset = 0f;
        
        UITable table = gameObject.GetComponent (typeof(UITable)) as UITable;
        
        if (table != null)
        {
            // Without a UITable both offsets stay zero, so every icon lands on the builder's own
            // position.
            widthOffset = table.padding.x * 2;
            heightOffset = table.padding.y * 2;
        }
        
        for (int i = 0; i < levelSeq.boardData.Length; i++)
        {
            bool isFirstLevelIcon = i == 0;
            
            LevelIcon levelIconToChange = isFirstLevelIcon ? levelIcon : Instantiate (levelIcon, Vector3.zero, Quaternion.identity) as LevelIcon;
            levelIcons.Add (levelIconToChange);
            levelIcons[i].transform.parent = gameObject.transform;    
			// This name counts down: with 3 boards, index 0 gets (2). The update at the end
			// renames it to count up.
			levelIcons[i].name = "LevelIcon (" + (levelSeq.boardData.Length - (i + 1)) + ")";
            
            // With padding (5,4), widthOffset is 10 and heightOffset is 8, so index 3 sits at +30
            // x and +8 y. Index 0 gets neither offset.
            Vector3 localPosition = isFirstLevelIcon ? gameObject.transform.localPosition :
                gameObject.transform.localPosition + new Vector3(i * widthOffset, heightOffset, 0f);
            
            // The first icon keeps its own sprites. Every other icon gets a fresh sprite copy that
            // takes the existing sprite's parent and scale.
            UISprite completedSpriteToChange = isFirstLevelIcon ? levelIcons[i].completedSprite : Instantiate (levelIcons[i].completedSprite, Vector3.zero, Quaternion.identity) as UISprite;
            completedSpriteToChange.transform.parent = levelIcons[i].completedSprite.transform.parent;
            completedSpriteToChange.transform.localScale = levelIcons[i].completedSprite.transform.localScale;
			completedSpriteToChange.name = levelIcons[i].name + " completed";
            
            levelIcons[i].completedSprite = completedSpriteToChange;
            // Set after reparenting, so the position is taken in the parent's local space.
            completedSpriteToChange.transform.localPosition = localPosition;
            
            UISprite incompleteSpriteToChange = isFirstLevelIcon ? levelIcons[i].incompletedSprite : Instantiate (levelIcons[i].incompletedSprite, Vector3.zero, Quaternion.identity) as UISprite;
            incompleteSpriteToChange.transform.parent = levelIcons[i].incompletedSprite.transform.parent;
            incompleteSpriteToChange.transform.localScale = levelIcons[i].incompletedSprite.transform.localScale;
			incompleteSpriteToChange.name = levelIcons[i].name + " incompleted";
            
            levelIcons[i].incompletedSprite = incompleteSpriteToChange;
            incompleteSpriteToChange.transform.localPosition = localPosition;
        }
        
        UpdateLevelIconGraphicsWithLevelSequence (levelSeq);
    }
    
    public void RefreshIconsForLevelSequence (LevelSequence levelSeq)
    {
        UpdateLevelIconGraphicsWithLevelSequence (levelSeq);
    }
    
    private void UpdateLevelIconGraphicsWithLevelSequence (LevelSequence levelSeq)
    {
        for (int i = 0; i < levelSeq.boardData.Length; i++)
        {
			levelIcons[i].name = "LevelIcon (" + (i) + ")";
			levelIcons[i].completedSprite.name = levelIcons[i].name + " completed";
			levelIcons[i].incompletedSprite.name = levelIcons[i].name + " incompleted";
            // Exactly one of the two sprites ends up enabled per icon, chosen by the saved
            // completion of that board's level.
            if (UserData.HasCompletedLevel (levelSeq.boardData[i].data.LevelId))
            {
                levelIcons[i].incompletedSprite.enabled = false;
                levelIcons[i].completedSprite.enabled = true;
            }
            else
            {
                levelIcons[i].completedSprite.enabled = false;
                levelIcons[i].incompletedSprite.enabled = true;
            }
        }
    }
}
