/*
 * Turns the Escape key and a press-and-release on a collider into undo requests. Escape undoes
 * when it can; otherwise it goes to the menu only if more than backButtonGotoMenuThreshold seconds
 * have passed since the last Escape undo. A click must start and end over hitCollider, and the
 * sprite shifts by offsetOnPressed while held.
 */
using UnityEngine;

public class UndoHitArea : MonoBehaviour
{
	public LayerMask hitLayer;
	public Collider hitCollider;
	public UndoController undoController;
	public SmoothMoves.Sprite undoSprite;
	public Vector3 offsetOnPressed = new Vector3(0f,-3f,0f);
	
	private bool isWaitingOnRelease = false;

	private float lastUndoTime = 0.0f;
	public float backButtonGotoMenuThreshold = 1.5f;
	
	protected void Update()
	{
		if(MenuManager.GameInputEnabled)
    	{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				if(undoController.CanPerformUndo())
				{
					// Only Escape undos update lastUndoTime; clicks do not.
					lastUndoTime = Time.time;
					undoController.PerformUndo();
				}
				else
				{
					// Example: threshold 1.5 s and an undo at t=10; Escape with nothing left to
					// undo at t=11 does nothing, while at t=12 it tries the menu.
					if(Time.time - lastUndoTime > backButtonGotoMenuThreshold)
					{
						GoBackToMenu.TryGotoMenu();
					}
				}
			}
			else if(Input.GetMouseButtonDown(0))
			{
				if(IsMouseOverMe())
				{
					isWaitingOnRelease = true;
					DisplayPressed();
				}
			}
			else if(isWaitingOnRelease && Input.GetMouseButtonUp(0))
			{
				if(IsMouseOverMe())
				{
					undoController.PerformUndo();
				}
				
				isWaitingOnRelease = false;
				DisplayReleased();
			}
			else if(isWaitingOnRelease && Input.GetMouseButton(0) && !IsMouseOverMe())
			{
				// Dragging off the collider while held drops the press, so a later release does
				// not undo.
				isWaitingOnRelease = false;
				DisplayReleased();
			}
		}
		else
		{
			// Disabled input drops a pending press and shows the sprite released.
			isWaitingOnRelease = false;
			DisplayReleased();
		}
	}
	
	private void DisplayPressed()
	{
		undoSprite.transform.localPosition = offsetOnPressed;
	}
	
	private void DisplayReleased()
	{
		undoSprite.transform.localPosition = Vector3.zero;
	}
	
	private bool IsMouseOverMe()
	{
		Ray ray = GameBuilder.Instance.GameCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Casts at most 500 units against hitLayer only, and is true only when the nearest hit on
		// that layer is hitCollider.
		if (Physics.Raycast(ray, out hit, 500f, hitLayer))
		{
			if(hit.collider == hitCollider)
			{
				return true;
			}	
		}	
		
		return false;
	}
}
