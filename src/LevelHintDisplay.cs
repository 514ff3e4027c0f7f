/*
 * Shows one hint marker on the board. SetLevelStep stores the hint, moves the object to the hint's
 * cell, picks the sprite texture and the number's anchor from the hint direction, and prints the
 * step number. UpdateHistory later recolours and rescales the marker as the current hint or a past
 * one.
 */
using UnityEngine;

public class LevelHintDisplay : MonoBehaviour
{
	public LevelStepHint stepHint;
	
	public SmoothMoves.Sprite boneSprite;
	public TextMesh stepTextMesh;
	public Transform[] textPositions;
	
	public Color[] colorsOfHistory;
	public Vector3[] scalesOfHistory;
	
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void SetLevelStep(LevelStepHint stepHint, int step)
	{
		this.stepHint = stepHint;
		transform.position = Board.board.GetCellPosition(stepHint.x, stepHint.y);
		UpdateDisplay();
		
		stepTextMesh.text = step + "";
	}
	
	private void UpdateDisplay()
	{
		HintDirection hd = (HintDirection)(stepHint.direction);
		// Direction values are expected to run from 1 to textPositions.Length; direction 1 uses
		// textPositions[0].
		stepTextMesh.transform.localPosition = textPositions[(int)hd-1].localPosition; 
		
		// The texture name is the enum member's name as a string.
		boneSprite.SetTextureName(hd+"");
		// Left and right double the y scale, other directions double x; the doubling applies to
		// the sprite's current scale, so it compounds if run again on the same sprite.
		if(hd == HintDirection.left || hd == HintDirection.right)
		{
			boneSprite.scale = new Vector2(boneSprite.scale.x, boneSprite.scale.y*2);
		}
		else
		{
			boneSprite.scale = new Vector2(boneSprite.scale.x*2, boneSprite.scale.y);
		}
	}
	
	public void UpdateHistory(HintHistoryType t)
	{
		// Any type other than now uses the second colour and scale entry.
		if(t == HintHistoryType.now)
		{
			boneSprite.SetColor(colorsOfHistory[0]);
			transform.localScale = scalesOfHistory[0];
		}
		else
		{
			boneSprite.SetColor(colorsOfHistory[1]);
			transform.localScale = scalesOfHistory[1];
		}
	}
}
