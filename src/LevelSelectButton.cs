/*
 * Drives one level tile in the picker: Init sets its sprites, number, difficulty, lock state and
 * board icon for a sequence and level, then raises OnPostInit. A level is open when it is first or
 * the level before it is completed; a locked tile answers clicks with an alert instead of starting
 * the game. Two static fields shared by all tiles track the pressed tile and the last played tile,
 * so a press moves the outline and a drag of the parent panel restores it. BuildIcon reuses one
 * material per tile, which OnDestroy frees together with any texture drawn from the board.
 */
using UnityEngine;
using System.Collections.ObjectModel;

public class LevelSelectButton : MonoBehaviour
{
    /// <summary>
    /// Indexed by the difficulty rating's integer value minus one, so only four ratings fit.
    /// </summary>
    public string[] difficultySpriteNames = new string[] { "Easy", "Mid", "Hard", "SuperHard" };
    public string seenSpriteName = "levelSelectActive";
    public string unseenSpriteName = "levelSelectInactive";
    public UISprite background;
    public UITexture icon;
    public UISprite completedIndicator;
    public UISprite sash;
    public UILabel label;
    public UISprite outline;
    public UISprite difficulty;
    public CenterChildrenAroundPoint sashContent;
    public UISprite lockSprite; 

    public LevelSequenceColors sequenceColors;
    
    public event System.Action OnPostInit;

    /// <summary>
    /// The upper end of the size range BuildIcon lerps over; minMustFitSize is the lower end.
    /// </summary>
    private float maxMustFitSize = 85;
    private float minMustFitSize; // This is used to scale the button

    private LevelSequence sequence;
    private int levelIndex;
    private Material iconMaterial;
    private Vector3 iconPosition;
    /// <summary>
    /// Set by Init; decides whether OnClick starts the game or shows the alert.
    /// </summary>
    private bool levelLocked;

    private static Color32 lightColor = new Color32(255, 246, 203, 180);
    private static Color32 darkColor = new Color32(69, 19, 29, 180);

    /// <summary>
    /// Static, so one tile at a time holds each role: current is the pressed tile, previous is the
    /// tile of the last played level.
    /// </summary>
    private static LevelSelectButton currentHighlightedLevelSelectButton = null;
    private static LevelSelectButton previousHighlightedLevelSelectButton = null;

    public void Init(LevelSequence sequence, int levelIndex, bool hasCompleted, bool highlighted, bool wasPreviouslyPlayed, BoardData.DifficultyRatingType difficultyRating)
    {
        int levelId = sequence.boardData[levelIndex].data.LevelId;

        Color badgeColor = sequenceColors.GetBadgeColorForSequence(sequence);

        // Example: index 3 opens only once the level at index 2 is completed; index 0 is always
        // open.
        bool shouldUnlockLevel = (levelIndex == 0 || UserData.HasCompletedLevel(sequence.boardData[levelIndex - 1].data.LevelId));

        if (completedIndicator != null)
        {
            completedIndicator.enabled = hasCompleted;
        }

        // The sash shows only on a locked level.
        sash.enabled = !shouldUnlockLevel;
        sash.color= badgeColor;

        // Completed or highlighted tiles use the seen sprite tinted with the sequence's badge
        // colour; others stay white.
        background.spriteName = (hasCompleted || highlighted) ? seenSpriteName : unseenSpriteName;
        background.color = (hasCompleted || highlighted) ? badgeColor : Color.white;

        // A thumbnail drawn for the level this button showed before is freed, as OnDestroy does.
        if (iconMaterial != null && iconMaterial.mainTexture != this.sequence.boardData[this.levelIndex].thumbnail)
        {
            Destroy(iconMaterial.mainTexture);
        }

        this.sequence = sequence;
        this.levelIndex = levelIndex;
        BoardData boardData = sequence.boardData[levelIndex].data;
        Texture2D texture = sequence.boardData[levelIndex].thumbnail;

        // The last played tile starts outlined and takes both highlight roles.
        if (wasPreviouslyPlayed && outline != null)
        {
            outline.enabled = true;
            previousHighlightedLevelSelectButton = this;
            currentHighlightedLevelSelectButton = this;
        }

        if (difficulty != null)
        {
            switch (difficultyRating)
            {
                case BoardData.DifficultyRatingType.EASY:
                case BoardData.DifficultyRatingType.MID:
                case BoardData.DifficultyRatingType.HARD:
                case BoardData.DifficultyRatingType.SUPER_HARD:
                    // The four cases must have the integer values 1 to 4, in this order, for the
                    // index to stay in the array and name the matching sprite.
                    difficulty.spriteName = difficultySpriteNames[((int)difficultyRating) - 1];
                    difficulty.enabled = true;
                    break;
                default:
                    difficulty.enabled = false;
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogWarning(sequence.Name + " : " + (levelIndex + 1) + " does not contain a valid difficulty rating!");
                    }
                    break;
                
            }
        }
        

        // Tiles show one-based numbers, so index 0 reads "1".
        label.text = (levelIndex + 1).ToString();

        // A texture drawn here differs from the sequence's thumbnail, so OnDestroy and the next
        // Init treat it as owned and destroy it.
        if (texture == null)
        {
            texture = CreateTextureFromBoardData(boardData);
        }

        // This much be done because the size of the label changes.
        if (sashContent != null)
        {
            sashContent.CenterChildren();
        }

        // BuildIcon offsets the icon from where it was first built, so Init can run again.
        BuildIcon(boardData, texture, Color.white);

        levelLocked = !shouldUnlockLevel;
        if (lockSprite != null)
        {
            lockSprite.enabled = !shouldUnlockLevel;
        }

        // Raised last, once the sprites, label and icon all reflect the new level.
        if (OnPostInit != null)
        {
            OnPostInit();
        }

    }

    /// <summary>
    /// True while the panel holding this tile is dragging; a tile without UIDragPanelContents gives
    /// false. Used to tell a drag from a tap.
    /// </summary>
    bool DidParentDraggablePanelDrag()
    {
        UIDragPanelContents dragPanelContents = GetComponent<UIDragPanelContents>();
        if (dragPanelContents != null && dragPanelContents.draggablePanel.dragStarted)
        {
            return true;
        }
        return false;
    }

    public Color GetOverlayColour()
    {
        return sequenceColors.GetBadgeColorForSequence(sequence);
    }

    public void EnableOutline()
    {
        if (outline != null)
        {
            outline.enabled = true;
        }
    }

    public void DisableOutline()
    {
        if (outline != null)
        {
            outline.enabled = false;
        }
    }

    /// <summary>
    /// Pressing any tile other than the last played one moves the outline to it; a release hands
    /// over to CheckToHighlightPrevious. Tiles without an outline and the last played tile ignore
    /// presses.
    /// </summary>
    protected void OnPress(bool isPressed)
    {
        if (!outline)
        {
            return;
        }
        if (previousHighlightedLevelSelectButton == this)
        {
            return;
        }
        if (isPressed)
        {
            if (previousHighlightedLevelSelectButton != null)
            {
                previousHighlightedLevelSelectButton.DisableOutline();
            }
            outline.enabled = true;
            currentHighlightedLevelSelectButton = this;
        }
        else
        {
            CheckToHighlightPrevious();
        }
    }

    /// <summary>
    /// Acts only after a drag: the pressed tile loses its outline and the last played tile gets it
    /// back, so scrolling leaves the highlight where it was.
    /// </summary>
    void CheckToHighlightPrevious()
    {
        if (DidParentDraggablePanelDrag())
        {
            if (currentHighlightedLevelSelectButton != null)
            {
                currentHighlightedLevelSelectButton.DisableOutline();
                currentHighlightedLevelSelectButton = null;
            }
            if (previousHighlightedLevelSelectButton != null)
            {
                previousHighlightedLevelSelectButton.EnableOutline();
            }
        }
    }


    /// <summary>
    /// While a pressed tile stays outlined, each frame checks for a drag that began after the
    /// press.
    /// </summary>
    protected void Update()
    {
        if (!outline || !outline.enabled)
        {
            return;
        }
        if (previousHighlightedLevelSelectButton == this)
        {
            return;
        }
        CheckToHighlightPrevious();
    }

    protected void OnClick()
    {
        // A release that ended a drag is not treated as a tap.
        if (DidParentDraggablePanelDrag())
        {
            return;
        }

        if (MenuManager.MenuInputEnabled)
        {
            // A locked tile restores the last played highlight and explains why; no alert is shown
            // when the language is Chinese.
            if (levelLocked)
            {
                if (currentHighlightedLevelSelectButton != null)
                {
                    currentHighlightedLevelSelectButton.DisableOutline();
                    currentHighlightedLevelSelectButton = null;
                }
                if (previousHighlightedLevelSelectButton != null)
                {
                    previousHighlightedLevelSelectButton.EnableOutline();
                }

                if(Localisation.GetLanguage() != SystemLanguage.Chinese) Alert.ShowInfoAlert(Strings.LevelCompletePreviousHeading, Strings.LevelCompletePreviousMessage, Strings.InfoDialogDismiss);
                
            }
            else
            {
                MenuManager.GotoGame(sequence, levelIndex);
            }
        }
        
    }
    
    /// <summary>
    /// Draws one texel per board cell into a power-of-two texture: unusable cells stay transparent,
    /// cells with a dispenser are light and the rest are dark. Example: 5 rows by 6 columns gives
    /// an 8 by 8 texture with both offsets 1, so the board fills rows 1 to 5 and columns 1 to 6.
    /// </summary>
    public static Texture2D CreateTextureFromBoardData(BoardData boardData)
    {
        int texHeight = Mathf.NextPowerOfTwo(boardData.Rows), texWidth = Mathf.NextPowerOfTwo(boardData.Cols);

        // This centers the texture vertically and horizontally.
        int offsetRow = (texHeight - boardData.Rows) / 2;
        int offsetCol = (texWidth - boardData.Cols) / 2;

        Texture2D texture = new Texture2D(texWidth, texHeight, TextureFormat.ARGB32, false);

        // The blank space needs to be filled in.
        for (int row = 0; row < texHeight; row++)
        {
            for (int col = 0; col < texWidth; col++)
            {
                texture.SetPixel(col, row, Color.clear);
            }
        }

        for (int row = 0; row < boardData.Rows; row++)
        {
            for (int col = 0; col < boardData.Cols; col++)
            {
                CellData cellData = boardData.GetCellData(row,col);

                if (!cellData.Useable)
                {
                    continue;
                }

                ReadOnlyCollection<CellObjectData> cellObjectData = cellData.CellObjects;
                Color32 color = HasDispenser(cellObjectData) ? lightColor : darkColor;

                texture.SetPixel(col + offsetCol, row + offsetRow, color);
            }
        }

        // Point filtering keeps each cell a sharp square when scaled up, and clamping stops edge
        // texels from wrapping.
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        // Apply uploads the SetPixel changes; before it the texture does not show them.
        texture.Apply();

        return texture;
    }

    /// <summary>
    /// Scales the icon so the board, not its padded texture, spans useSize along the chosen side.
    /// Example with 5 rows and 6 columns: minDim is max(0.625, 1) = 1, so useSize is 85. The
    /// columns branch gives aspect 8/6, so width and height are both about 113.3. The odd vertical
    /// padding of 3 adds 0.5 * 85 / 5 = 8.5 to y.
    /// </summary>
    private void BuildIcon(BoardData boardData, Texture2D texture, Color32 tintColour)
    {
        int iconTextureHeight = Mathf.NextPowerOfTwo(boardData.Rows), iconTextureWidth = Mathf.NextPowerOfTwo(boardData.Cols);

        // Boards with at least 8 rows or 6 columns get the full maxMustFitSize; smaller ones lerp
        // toward minMustFitSize.
        float minDim = Mathf.Max(boardData.Rows / 8f, boardData.Cols / 6f);
        float useSize = Mathf.Lerp(minMustFitSize, maxMustFitSize, Mathf.Clamp01(minDim));

        float iconWidth, iconHeight;

        if (boardData.Rows > boardData.Cols)
        {
            float aspect = ((float)iconTextureHeight) / boardData.Rows;

            iconHeight = useSize * aspect;
            iconWidth = iconHeight * (((float)iconTextureWidth) / iconTextureHeight);
        }
        else
        {
            float aspect = ((float)iconTextureWidth) / boardData.Cols;

            iconWidth = useSize * aspect;
            iconHeight = iconWidth * (((float)iconTextureHeight) / iconTextureWidth);
        }

        // Only odd padding gives a non-zero shift, matching the uneven split that integer division
        // leaves in CreateTextureFromBoardData.
        float offsetIconY = (iconTextureHeight - boardData.Rows) % 2 * 0.5f * (useSize / boardData.Rows);
        float offsetIconX = (iconTextureWidth - boardData.Cols) % 2 * 0.5f * (useSize / boardData.Cols);

        if (iconMaterial == null)
        {
            iconPosition = icon.transform.localPosition;
        }
        icon.transform.localPosition = iconPosition + new Vector3(offsetIconX, offsetIconY, 0f);
        icon.transform.localScale = new Vector3(iconWidth, iconHeight, 1.0f);

        // One material per tile, created on the first build and reused with each new texture.
        if( iconMaterial == null )
        {
            Shader shader = Shader.Find( "Unlit/Transparent Colored" );
            iconMaterial = new Material( shader );
        }
        iconMaterial.name = "Puzzle Icon";
        iconMaterial.mainTexture = texture;
        iconMaterial.color = tintColour;
        icon.material = iconMaterial;
    }

    void OnDestroy()
    {
        if (iconMaterial != null)
        {
            // A thumbnail drawn from the board belongs to this button; one from the sequence does not.
            if (iconMaterial.mainTexture != sequence.boardData[levelIndex].thumbnail)
            {
                Destroy(iconMaterial.mainTexture);
            }
            // BuildIcon creates this material, so it is destroyed here whatever texture it holds.
            Destroy(iconMaterial);
        }
        iconMaterial = null;
    }

    /// <summary>
    /// Returns true at the first cell object of any of the three dispenser types; an empty
    /// collection gives false.
    /// </summary>
    private static bool HasDispenser(ReadOnlyCollection<CellObjectData> cellObjectData)
    {
        foreach (CellObjectData data in cellObjectData)
        {
            if (data.Type == CellObjectType.FireWallDispenser || data.Type == CellObjectType.LeapDispenser || data.Type == CellObjectType.TractorWallDispenser)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reflects the state from the most recent Init.
    /// </summary>
    public bool IsLevelLocked()
    {
        return levelLocked;
    }

    public LevelSequence GetLevelSequence()
    {
        return sequence;
    }

    public int GetLevelIndex()
    {
        return levelIndex;
    }
}
