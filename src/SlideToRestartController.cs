/*
 * Drives a slide-to-restart control: the player drags a mover from the left collider toward the
 * right one. Reaching the right end while a restart is allowed calls
 * RestartController.PerformRestart. Update runs a small state machine on dragEnabled, startedGood
 * and stillGood. A press must start inside the released vertical band; during a drag the mover
 * follows the mouse at a fixed offset, clamped between the colliders, and the background colour
 * shows whether a restart can happen. Releasing, or leaving the pressed band, either restarts and
 * runs the ActivateDelay fade or cancels and slides the mover back left.
 */
using UnityEngine;
using System.Collections;

public class SlideToRestartController : MonoBehaviour
{
	public Camera viewCamera;
	public GameObject mover;
	public Collider leftCollider;
	public Collider rightCollider;
	public Transform anchorTopReleased;
	public Transform anchorBottomReleased;
	public Transform anchorTopPressed;
	public Transform anchorBottomPressed;
	public Transform anchorSliderLeft;
	public Transform anchorSliderRight;
	public float maxMoveBackTime = 0.5f;
	public UISprite backgroundSprite;
	public UILabel instructionsLabel;
	public Color activeColour = Color.blue;
	public Color activeButNoChangeColour = Color.cyan;
	public Color activeButNoMoreMovesColour = Color.red;
	public Color unactiveColour = Color.white;
	public Color initialInstructionsLabelColour = Color.white;
	public float activatedTimeDelay = 0.5f;

	
	private bool isActivating = false;
	private bool startedGood = false;
	private bool stillGood = false;
	private bool dragEnabled = false;
	/// <summary>
	/// The collider whose x counts as the right end in IsAtRightEnd; set to rightCollider on each
	/// enable.
	/// </summary>
	private Collider targetCollider = null;
	private float mouseOffsetX = 0f;

	protected void OnEnable()
	{
		// Snaps the mover to the left collider's x and y, keeping its z.
		Vector3 position = mover.transform.position;
		position.x = leftCollider.gameObject.transform.position.x;
		position.y = leftCollider.gameObject.transform.position.y;
		mover.transform.position = position;
		
		targetCollider = rightCollider;
	}
	
	protected void Update()
	{
		// While the post-restart fade runs or game input is off, input is ignored and the label
		// alpha is not updated either.
		if(isActivating || !MenuManager.GameInputEnabled)
		{
			return;
		}
		
		if(!dragEnabled)
		{
			if(Input.GetMouseButtonDown(0))
			{
				float mouseX = Input.mousePosition.x;
				float mouseY = Input.mousePosition.y;
				startedGood = false;
				// A press counts only if it lies left of the slider's right anchor on screen and
				// between the released anchors vertically.
				if(mouseX < viewCamera.WorldToScreenPoint(anchorSliderRight.position).x && IsWithinReleasedBand(mouseY))
				{
					startedGood = true;
					UpdateMouseOffset(mouseX);
					StartDrag();
				}
			}
			
			// Raycast path that can also start the drag when the ray hits the mover or a collider
			// right of the left end, inside the released band.
			if(startedGood && (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0)))
			{
				RaycastHit hit;
				if(Physics.Raycast(viewCamera.ScreenPointToRay(Input.mousePosition), out hit))
				{
					float mouseY = Input.mousePosition.y;
					if((hit.collider == mover.collider || hit.transform.position.x > leftCollider.transform.position.x) && IsWithinReleasedBand(mouseY))
					{
						StartDrag();
					}
				}
			}
		}
		else if(Input.GetMouseButton(0))
		{
			// During a drag the vertical limit is the pressed band, which can differ from the band
			// needed to start.
			bool outsidePressedBand = Input.mousePosition.y > viewCamera.WorldToScreenPoint(anchorTopPressed.position).y
				|| Input.mousePosition.y < viewCamera.WorldToScreenPoint(anchorBottomPressed.position).y;
			bool insideSlider = Input.mousePosition.x <= viewCamera.WorldToScreenPoint(anchorSliderRight.position).x;
			
			if(outsidePressedBand)
			{
				// Leaving the band restarts only if the previous frame's drag update left the
				// background at activeColour.
				if(backgroundSprite.color == activeColour && Board.board.CanPerformUndo() && RestartController.Instance.CanRestart())
				{
					// Stopping by name before starting keeps a single ActivateDelay running.
					StopCoroutine("ActivateDelay");
					StartCoroutine("ActivateDelay");
					RestartController.Instance.PerformRestart();
					stillGood = false;
				}
				else
				{
					CancelDrag();
				}
			}
			else if(!stillGood && insideSlider)
			{
				stillGood = true;
				UpdateMouseOffset(Input.mousePosition.x);
			}
			
			if(stillGood)
			{
				Vector3 mouseWorld = viewCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector3 moverPosition = mover.transform.position;
				// Mover x is mouse world x minus the grab offset, clamped to the range from the
				// left collider's x to the right collider's x.
				moverPosition.x = mouseWorld.x - mouseOffsetX;
				if(moverPosition.x < leftCollider.transform.position.x)
				{
					moverPosition.x = leftCollider.transform.position.x;
				}
				else if(moverPosition.x > rightCollider.transform.position.x)
				{
					moverPosition.x = rightCollider.transform.position.x;
				}
				mover.transform.position = moverPosition;
				
				bool atRightEnd = IsAtRightEnd();
				bool canUndo = Board.board.CanPerformUndo();
				// Colour order: not at the right end is unactive; at the end with nothing to undo
				// is activeButNoChange; undo possible but restart refused is activeButNoMoreMoves;
				// otherwise active.
				if(!atRightEnd)
				{
					backgroundSprite.color = unactiveColour;
				}
				else if(!canUndo)
				{
					backgroundSprite.color = activeButNoChangeColour;
				}
				else if(!RestartController.Instance.CanRestart())
				{
					backgroundSprite.color = activeButNoMoreMovesColour;
				}
				else
				{
					backgroundSprite.color = activeColour;
				}
			}
		}
		else
		{
			// On release at the right end PerformRestart is called whether or not CanRestart is
			// true; only with CanRestart does the fade run, and it ends in CancelDrag itself, so
			// the immediate cancel is skipped.
			bool shouldCancel = true;
			if(IsAtRightEnd())
			{
				if(RestartController.Instance.CanRestart())
				{
					StopCoroutine("ActivateDelay");
					StartCoroutine("ActivateDelay");
					shouldCancel = false;
				}
				RestartController.Instance.PerformRestart();
			}
			
			if(shouldCancel)
			{
				CancelDrag();
			}
		}
		
		// Example: colliders at x 0 and 10 give halfWidth 5; a mover at 2.5 gives progress 0.5 and
		// half the initial label alpha, and from 5 onward alpha is 0.
		float halfWidth = (rightCollider.transform.position - leftCollider.transform.position).x / 2f;
		float progress = Mathf.Clamp01((mover.transform.position - leftCollider.transform.position).x / halfWidth);
		instructionsLabel.alpha = initialInstructionsLabelColour.a * (1f - progress);
	}
	
	private bool IsWithinReleasedBand(float mouseY)
	{
		return mouseY <= viewCamera.WorldToScreenPoint(anchorTopReleased.position).y
			&& mouseY >= viewCamera.WorldToScreenPoint(anchorBottomReleased.position).y;
	}
	
	private void UpdateMouseOffset(float mouseX)
	{
		// The offset is mouse world x minus mover x at grab time; a press left of the left anchor
		// uses the anchor's x in place of the mouse.
		Vector3 offset = viewCamera.ScreenToWorldPoint(Input.mousePosition) - mover.transform.position;
		mouseOffsetX = offset.x;
		if(mouseX < viewCamera.WorldToScreenPoint(anchorSliderLeft.position).x)
		{
			mouseOffsetX = (anchorSliderLeft.position - mover.transform.position).x;
		}
	}
	
	private void StartDrag()
	{
		// Stops any running slide-back or fade so neither moves the mover during the drag.
		StopAllCoroutines();
		dragEnabled = true;
		stillGood = true;
	}
	
	private bool IsAtRightEnd()
	{
		RaycastHit hit;
		// True when the mouse ray hits the right collider, when the mover sits exactly at
		// targetCollider's x (as the clamp leaves it), or when the mouse is at or right of the
		// right collider on screen.
		Physics.Raycast(viewCamera.ScreenPointToRay(Input.mousePosition), out hit);
		return hit.collider == rightCollider
			|| mover.transform.position.x == targetCollider.transform.position.x
			|| Input.mousePosition.x >= viewCamera.WorldToScreenPoint(rightCollider.transform.position).x;
	}
	
	private IEnumerator ActivateDelay()
	{
		// isActivating blocks Update for the fade, and the background blends from active to
		// unactive over activatedTimeDelay seconds.
		isActivating = true;
		RestartController.Instance.SetSliderActivating(true);
		
		float elapsed = 0f;
		while(elapsed < activatedTimeDelay)
		{
			elapsed += Time.deltaTime;
			backgroundSprite.color = Color.Lerp(activeColour, unactiveColour, elapsed / activatedTimeDelay);
			yield return new WaitForEndOfFrame();
		}
		
		// CancelDrag stops all coroutines and then starts the slide-back, so the slide-back
		// survives; the two lines after it still run in this step.
		CancelDrag();
		RestartController.Instance.SetSliderActivating(false);
		isActivating = false;
	}
	
	private void CancelDrag()
	{
		backgroundSprite.color = unactiveColour;
		dragEnabled = false;
		stillGood = false;
		startedGood = false;
		StopAllCoroutines();
		// Started after StopAllCoroutines so this new slide-back is not stopped along with the
		// others.
		StartCoroutine(SlideMoverBack());
	}
	
	private IEnumerator SlideMoverBack()
	{
		float totalDistX = Mathf.Abs(leftCollider.transform.position.x - rightCollider.transform.position.x);
		// Speed makes a full-width return take maxMoveBackTime; e.g. width 10 and 0.5 s give speed
		// 20, so a mover 5 units right returns in 0.25 s.
		float moveBackSpeed = totalDistX / maxMoveBackTime;
		float initX = mover.transform.position.x;
		float dispX = leftCollider.transform.position.x - initX;
		float timeToMoveBack = Mathf.Abs(dispX) / moveBackSpeed;
		
		float elapsed = 0f;
		Vector3 currPos = mover.transform.position;
		while(elapsed < timeToMoveBack)
		{
			elapsed += Time.deltaTime;
			currPos.x = initX + dispX * Mathf.Clamp01(elapsed / timeToMoveBack);
			mover.transform.position = currPos;
			yield return new WaitForEndOfFrame();
		}
		
		// Lands exactly on the left x even if the last frame fell short; a mover already at the
		// left has timeToMoveBack 0 and only this runs.
		currPos.x = initX + dispX;
		mover.transform.position = currPos;
	}
}
