/*
 * Turns pointer input into dispenser actions each frame. Pressing near a dispenser calls Touched,
 * releasing calls Released, and dragging past minSwipeDistance activates the dispenser nearest the
 * swipe line in the swipe's direction. Both paths share swipeStart and highlightedDispenser, so a
 * swipe proceeds only after a press has found a dispenser within touchRadius. The pointer's speed
 * in each frame picks the move time, and activations and releases notify the hand hint.
 */
using UnityEngine;

public class SwipeToActivateDispenserMultiSpeed : MonoBehaviour
{
		private Vector3 swipeStart;
		private float lastDistance;
		/// <summary>
		/// This is static so that CancelSwipe can stop a swipe in progress from anywhere, and every
		/// instance shares it.
		/// </summary>
		private static bool swipeStarted = false;
		private bool touchDown = false;
		private Dispenser highlightedDispenser = null;
		public float minSwipeDistance = 32.0f;
		public float touchRadius = 44.0f;
		public float minStartingDistFromCell = 32.0f;
		public float fastestBaseMoveTime = 0.25f;
		public float slowestBaseMoveTime = 0.4f;

		/// <summary>
		/// Returns the dispenser nearest swipeStart within the given radius, or null if none is in
		/// range. Squared distances are compared, so no square root is needed, and because of &lt;=
		/// a tie goes to the later dispenser in the list.
		/// </summary>
		private Dispenser GetClosestDispenserInRadius (float touchRadius)
		{
				System.Collections.Generic.List<Dispenser> dispensers = Board.board.GetCellObjectsOfType<Dispenser> ();
				Dispenser closestDispenser = null;
				float closestDist = (touchRadius * touchRadius);
				for (int i = 0; i < dispensers.Count; ++i) {
						float x = dispensers [i].transform.position.x - swipeStart.x;
						float y = dispensers [i].transform.position.y - swipeStart.y;
						float dist = (x * x) + (y * y);
						if (dist <= closestDist) {
								closestDist = dist;
								closestDispenser = dispensers [i];
						}
				} 
				return closestDispenser;
		}
		
		public static void CancelSwipe ()
		{
				swipeStarted = false;
		}

		protected void Awake ()
		{
       LevelBuilder.boardLoadedEvent += LevelLoaded;
		}
		
		protected void OnDestroy ()
		{
				LevelBuilder.boardLoadedEvent -= LevelLoaded;
		}

		public void LevelLoaded ()
		{
				touchDown = false;
		}

		/// <summary>
		/// Returns the fastest time when the pointer moved more than 30 units since the last frame,
		/// or when the squared ratio of the remaining distance to minSwipeDistance exceeds 0.5. For
		/// example, with 24 of 32 units remaining, 0.75 squared is 0.5625, so the fast time is
		/// used.
		/// </summary>
		private float GetBaseMoveTime (float distBetweenLastToActivated, float distBetweenLastToNow)
		{
				//Can't use the distBetweenLastToActivated, as fastest swipe might be quite short (thus reducing this)
				if (distBetweenLastToNow > 30f) {
            return fastestBaseMoveTime;
				}
				float ratio = ((distBetweenLastToActivated / minSwipeDistance));
				if ((ratio * ratio) > 0.5f) {
						return fastestBaseMoveTime;
				}
				return slowestBaseMoveTime;
		}
		
		protected void Update ()
		{
				// Turning input off also drops any swipe in progress, so it can't resume when
				// input returns.
				if (!MenuManager.GameInputEnabled) {
						swipeStarted = false;
            return;
				}

				if (swipeStarted && highlightedDispenser != null) {
						Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
						float dist = Vector3.Distance (swipeStart, pos);
						if (dist > minSwipeDistance)
						{
								// lastDistance is the pointer's distance from swipeStart on the
								// previous frame. These values are the distance that was still
								// needed to cross the threshold and the movement made in this
								// frame.
								float distBetweenLastToActivated = minSwipeDistance - lastDistance;
								float distBetweenLastToNow = dist - lastDistance;
								float baseMoveTime = GetBaseMoveTime (distBetweenLastToActivated, distBetweenLastToNow);
								// A successful activation ends the swipe; otherwise checking
								// continues on later frames while the button stays down.
								if (ActivateDispenser (swipeStart, pos, baseMoveTime)) {
										swipeStarted = false;
								}
						}
						lastDistance = dist;
						swipeStarted = swipeStarted && Input.GetMouseButton (0);
				} else if (Input.GetMouseButtonDown (0)) {
						swipeStarted = true;
						swipeStart = Camera.main.ScreenToWorldPoint (Input.mousePosition);
						lastDistance = 0f;
				}

				if (touchDown) {
						if (!Input.GetMouseButton (0)) { // LIFTED
								// On release the dispenser is looked up again from swipeStart,
								// which is the press point, not the release point.
								highlightedDispenser = GetClosestDispenserInRadius (touchRadius);
								if (highlightedDispenser != null && !highlightedDispenser.Complete ()) {
										highlightedDispenser.Released ();
										StackFeedback dispenserFeedback = highlightedDispenser.gameObject.GetComponent<StackFeedback> ();
										if (dispenserFeedback != null) {
												dispenserFeedback.RespondToTouchCancelled ();
										}
								}
								touchDown = false;
								CheckToStartHinting ();
						}
				} else {
						// This runs in the same frame that set swipeStart above, so the
						// highlighted dispenser is the one near this press.
						if (Input.GetMouseButtonDown (0)) { // TOUCH_BEGAN
								highlightedDispenser = GetClosestDispenserInRadius (touchRadius);
								if (highlightedDispenser != null && !highlightedDispenser.Complete ()) {
										highlightedDispenser.Touched ();
										StackFeedback dispenserFeedback = highlightedDispenser.gameObject.GetComponent<StackFeedback> ();
										if (dispenserFeedback != null) {
												dispenserFeedback.RespondToTouchBegan ();
										}
								}
								touchDown = true;
						}
				}
		}

		void CheckToStartHinting ()
		{
			GameObject hintHandGO = GameObject.FindGameObjectWithTag("HandyHint");
			if(hintHandGO != null)
			{
				HandyHint hinter = hintHandGO.GetComponentInChildren<HandyHint>();
				if(hinter != null)
				{
					hinter.CheckToRetriggerHandHint();
				}
			}
		}

		void StopHinting ()
		{
			GameObject hintHandGO = GameObject.FindGameObjectWithTag("HandyHint");
			if(hintHandGO)
			{
				HandyHint hinter = hintHandGO.GetComponentInChildren<HandyHint>();
				hinter.InteruptHandHint();
			}
		}
		
		/// <summary>
		/// Finds closest dispenser to the line and triggers it
		/// </summary>
		/// <param name='from'>
		/// From.
		/// </param>
		/// <param name='to'>
		/// To.
		/// </param>
		/// <param name='baseMoveTime'>
		/// Base move time.
		/// </param>
		private bool ActivateDispenser (Vector3 from, Vector3 to, float baseMoveTime)
		{
				System.Collections.Generic.List<Dispenser> dispensers = Board.board.GetCellObjectsOfType<Dispenser> ();
				Dispenser closestDispenser = null;
				float closestDist = float.MaxValue;
				for (int i = 0; i < dispensers.Count; ++i) {
						Vector3 dispenserPos = dispensers [i].transform.position;
						float dist = MathUtils.PointToLineDistance (from, to, dispenserPos);
						// Among dispensers within touchRadius of the swipe line, the one nearest
						// the swipe start wins, so a swipe from one dispenser toward another
						// activates the first.
						if (dist < touchRadius) {
								float distBetweenSwipAndDisp = Vector2.Distance (dispenserPos, from);
								if (distBetweenSwipAndDisp < closestDist) {
										closestDispenser = dispensers [i];
										closestDist = distBetweenSwipAndDisp;
								}
						}
				} 

				if (closestDispenser != null) {
		                        CellDirection dir = DirectionUtils.DirectionBetweenPoints(from, to);
		                        closestDispenser.ActivateInDirection (dir, baseMoveTime);
					// check for hinting interrupt!
					GameObject hintHandGO = GameObject.FindGameObjectWithTag("HandyHint");
					if(hintHandGO != null)
					{
						HandyHint hinter = hintHandGO.GetComponent<HandyHint>();
						// The hint is interrupted only when this swipe matches the hint's
						// direction and its starting cell.
						if(hinter != null && dir == hinter.Direction && closestDispenser.GetCell() == hinter.StartCell)
						{
							hinter.InteruptHandHint();
						}
					}
					return true;
				}
				return false;
		}
}
