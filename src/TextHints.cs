/*
 * Shows a coloured text hint, with an optional sprite, on welcome-pack levels that have hint text.
 * On each board load it cancels running fades and clears the widgets. If the level has a hint and
 * photo-shoot mode is off, it sets the text, colour and sprite, waits initialDelay, fades in,
 * holds for hintDuration and fades out. Completing the board starts the fade-out early. Hint
 * strings are loaded lazily into a 60-entry array indexed by level, and colours and sprites are
 * keyed by that same index.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TextHints : MonoBehaviour
{
		/// <summary>
		/// Holds one hint sprite's settings, gathered from the parallel inspector arrays at a
		/// single index.
		/// </summary>
		private class TextHintSpriteData
		{
				public int textHintIndex = -1;
				public string spriteName = string.Empty;
				public int nguiZDepth = 2;
				public Vector3 position = Vector3.zero;
				public UIAnchor anchor = null;
				public Vector3 scale = Vector3.zero;
				public float rotation = 0f;

				public TextHintSpriteData (int textHintIndex, string spriteName, Vector3 position, UIAnchor anchor, Vector3 scale, float rotation, int zDepth)
				{
						this.textHintIndex = textHintIndex;
						this.position = position;
						this.anchor = anchor;
						this.scale = scale;
						this.spriteName = spriteName;
						this.rotation = rotation;
						this.nguiZDepth = zDepth;
				}
		}

		//Internal memmbers
		private bool hasDb = false;
		private string[] hints;
		/// <summary>
		/// showingHint is set on each board load when the level has a hint. currentlyShowing is
		/// true only from the start of a fade-in until a fade-out begins, so completing the board
		/// before the fade-in does not trigger FadeOut.
		/// </summary>
		private bool showingHint = false;
		private bool currentlyShowing = false;
		private float initialDelay = 1.5f;
		private float hintDuration = 5f;
		private float fadeInDuration = 0.5f;
		private float fadeOutDuration = 0.3f;

	  //Text Hints in NGUI 3.0
		public UIWidget[] widgets;
		public UILabel text;
		public Color[] colorBank;
		public MenuLevelSequences menuLevelSequences;
		public int[] spriteTextHintIndices;
		public int[] spriteZDepth;
		public string[] spriteNames;
		public Vector3[] spritePositions;
		public Vector3[] spriteScales;
		public float[] spriteRotation;
		public UIAnchor[] hintAnchor;
		public UISprite sprite;
		public UIAtlas atlas;
		public UIAnchor parentAnchor;

		private TextHintSpriteData textHintSpriteData;
		/// <summary>
		/// This is cached by the first GetCurrentColour call on a welcome-pack level and is not
		/// rebuilt afterwards.
		/// </summary>
		private int[] filledLevelIndices;

		//Singleton
		private static TextHints instance;

		public static bool IsShowingTextHint { 
			get { 
				return (instance != null) && instance.showingHint; 
			}
		}

		void Awake ()
		{
				instance = this;	
				HideTextHintSprite ();
				LevelBuilder.boardLoadedEvent += BoardLoaded;
       	 LevelProgressMonitor.allDispensersActivated += BoardCompleted;
		}
		
		void OnDestroy ()
		{
				instance = null;
				LevelBuilder.boardLoadedEvent -= BoardLoaded;
        LevelProgressMonitor.allDispensersActivated -= BoardCompleted;
		}

    void BoardLoaded ()
    {
        // Stopping coroutines first keeps a previous level's fade or sprite placement from
        // overwriting this level's state.
        StopAllCoroutines ();
        HideEverything ();
        currentlyShowing = false;

        if (DoesCurrentLevelHaveHint() && !HackUtils.IsLevelPhotoShootEnabled) {
            showingHint = true;
            ShowHint();
        } else {
            showingHint = false;
            HideEverything();
        }
    }

    void BoardCompleted ()
    {
        if (currentlyShowing) {
						StopAllCoroutines ();
						StartCoroutine (FadeOut ());
        }
    }

		void HideEverything ()
		{
				text.text = string.Empty;
				SetAlpha (0f);
				SetAlphaOnTextHintImage (0f);
		}
		
		void SetAlpha (float alpha)
		{
				foreach (UIWidget widget in widgets) {
						widget.alpha = alpha;
						widget.MarkAsChanged ();
				}
		}
		
		void SetAlphaOnTextHintImage (float alpha)
		{
				sprite.alpha = alpha;
				sprite.MarkAsChanged ();
		}
		
		/// <summary>
		/// Applies the current textHintSpriteData field once the end of the frame is reached.
		/// </summary>
		IEnumerator PositionSprite (TextHintSpriteData spriteData)
		{
				yield return new WaitForEndOfFrame ();
				sprite.atlas = atlas;
				sprite.spriteName = textHintSpriteData.spriteName;

        // With an anchor, the offset between that anchor and parentAnchor is added to the
        // position. For example, an anchor at (100,0) with the parent at (0,0) moves a (10,5)
        // position to (110,5).
        if(textHintSpriteData.anchor != null) {
            Vector3 delta = textHintSpriteData.anchor.transform.localPosition - parentAnchor.transform.localPosition;
            sprite.transform.localPosition = textHintSpriteData.position  + delta;
        } else {
           sprite.transform.localPosition = textHintSpriteData.position;
        }

				sprite.transform.localScale = textHintSpriteData.scale;
				sprite.depth = textHintSpriteData.nguiZDepth;
				sprite.transform.localRotation = Quaternion.Euler (0, 0, textHintSpriteData.rotation);
		}
		
		void ShowHint ()
		{
				if (HackUtils.IsLevelPhotoShootEnabled) {
					return;
				}
				text.color = GetCurrentColour ();
				text.text = GetCurrentHint ();
				textHintSpriteData = GetTextHintSpriteData ();
				// Sprite data with an empty name is treated as having no sprite, and the sprite is
				// cleared. DoShow still fades the image alpha whenever the data is non-null.
				if (textHintSpriteData != null && textHintSpriteData.spriteName.Length > 0) {
						StartCoroutine (PositionSprite (textHintSpriteData));
				} else {
						HideTextHintSprite ();
				}
				StartCoroutine (DoShow ());
		}
		
		void HideTextHintSprite ()
		{
				sprite.atlas = null;
				sprite.spriteName = string.Empty;
				sprite.transform.localPosition = Vector3.zero;
				sprite.transform.localScale = Vector3.zero;
		}
		
		IEnumerator DoShow ()
		{
				SetAlpha (0f);
				if (textHintSpriteData != null) {
						SetAlphaOnTextHintImage (0f);
				}
				yield return new WaitForSeconds (initialDelay);
				yield return StartCoroutine (FadeIn ());
				if (ShouldHintAutoFade ()) {
						yield return new WaitForSeconds (hintDuration);
						yield return StartCoroutine (FadeOut ());
				}
		}
		
		IEnumerator FadeIn ()
		{
				currentlyShowing = true;
				float time = 0f;
				// The ratio is clamped and alpha is set to 1 after the loop, so the fade ends at
				// exactly 1 even when a frame overshoots fadeInDuration.
				while (time < fadeInDuration) {
						time += Time.deltaTime;
						SetAlpha (Mathf.Lerp (0f, 1f, Mathf.Clamp01 (time / fadeInDuration)));
						yield return new WaitForEndOfFrame ();
				}
				SetAlpha (1f);
				// The sprite fades in only after the text has finished, giving two fades in a row
				// of fadeInDuration each.
				if (textHintSpriteData != null) {
						time = 0f;
						while (time < fadeInDuration) {
								time += Time.deltaTime;
								SetAlphaOnTextHintImage (Mathf.Lerp (0f, 1f, Mathf.Clamp01 (time / fadeInDuration)));
								yield return new WaitForEndOfFrame ();
						}
						SetAlphaOnTextHintImage (1f);
				}
		}
		
		IEnumerator FadeOut ()
		{
				currentlyShowing = false;
				float time = 0f;
				// Fade-out runs in reverse order, sprite first and then text. The timer is reset
				// so the text gets its own full fadeOutDuration.
				if (textHintSpriteData != null) {
						while (time < fadeOutDuration) {
								time += Time.deltaTime;
								SetAlphaOnTextHintImage (Mathf.Lerp (1f, 0f, Mathf.Clamp01 (time / fadeOutDuration)));
								yield return new WaitForEndOfFrame ();
						}
						SetAlphaOnTextHintImage (0f);
						time = 0f;
				}
				while (time < fadeOutDuration) {
						time += Time.deltaTime;
						SetAlpha (Mathf.Lerp (1f, 0f, Mathf.Clamp01 (time / fadeOutDuration)));
						yield return new WaitForEndOfFrame ();
				}
				SetAlpha (0f);
		}
		
		bool DoesCurrentLevelHaveHint ()
		{
				// dont check 'hasDB' here as the our GetCurrentHint method checks it anyway.
				string currentHint = GetCurrentHint ();
				// A hint made only of whitespace counts as no hint, and a level outside the
				// welcome pack gets null and so has none.
				return (currentHint != null) && currentHint.Trim ().Length > 0;
		}
		
		/// <summary>
		/// Searches for the inspector slot whose hint index matches, and returns -1 when no sprite
		/// is assigned to that hint.
		/// </summary>
		int GetIndexOfSpriteTextHintIndex (int index)
		{
				for (int i = 0; i < spriteTextHintIndices.Length; i++) {
						if (spriteTextHintIndices [i] == index) {
								return i;
						}
				}
				return -1;
		}
		
		TextHintSpriteData GetTextHintSpriteData ()
		{
				if (LevelSequenceController.controller != null) {
						if (LevelSequenceController.controller.CurrentLevelSequence.IsWelcomePack ()) {
								if (!hasDb) {
										CreateDatabase ();
								}
								int curHintIndex = GetCurrentHintIndex ();
								int index = GetIndexOfSpriteTextHintIndex (curHintIndex);
								// A sprite is used only when all the parallel arrays have the same
								// length, so a single mismatched inspector array turns off sprites
								// for every hint.
								if ((index != -1) && spriteNames.Length == spritePositions.Length && spriteNames.Length == hintAnchor.Length && spriteNames.Length == spriteScales.Length && spriteNames.Length == spriteTextHintIndices.Length && spriteNames.Length == spriteRotation.Length && spriteNames.Length == spriteZDepth.Length) {
										return new TextHintSpriteData (curHintIndex, spriteNames [index], spritePositions [index], hintAnchor[index], spriteScales [index], spriteRotation [index], spriteZDepth [index]);
								}
						}
				}
				return null;
		}
		
		// Return array of ints, representing hint level index for all filled level hints.
		int[] GetFilledLevelHintIndices ()
		{
				if (LevelSequenceController.controller.CurrentLevelSequence.IsWelcomePack ()) {
						if (!hasDb) {
								CreateDatabase ();
						}
						
						// Collects the indices of non-blank hints in ascending order;
						// GetCurrentColour uses them to give each hinted level its own colour
						// slot.
						List<int> levelIndexList = new List<int>();

            for (int i = 0; i < hints.Length; ++i) {
                if (!string.IsNullOrEmpty (hints [i].Trim ())) {
                    levelIndexList.Add (i);
                }
            }

            return levelIndexList.ToArray();
        }
				return null;
		}
		
		Color GetCurrentColour ()
		{
				D.Assert (colorBank != null && colorBank.Length > 0, "Text Hint Colour Bank is EMPTY, add some colours to it!");
		
        if (LevelSequenceController.controller.CurrentLevelSequence.IsWelcomePack ()) {
						if (filledLevelIndices == null) {
							filledLevelIndices = GetFilledLevelHintIndices();
						}
						D.Assert (hasDb, "Text Hint Database hasn't been initialised");
						D.Assert (colorBank.Length >= filledLevelIndices.Length, "Not enough colours in the Text Hint Colour Bank!");
						int level = GetCurrentHintIndex ();
						// The colour comes from the level's position among hinted levels, not from
						// its level index. If hints exist at 0, 3 and 7, level 7 gets
						// colorBank[2].
						for(int i = 0; i < filledLevelIndices.Length; ++i)
            {
								if (level == filledLevelIndices[i]) {
										return colorBank[i % colorBank.Length];
								}
						}
				}
				
				D.Assert (false, "Something went terribly wrong when getting the current text hint colour!");
				return Color.black; // ... for the sake of safety
		}
		
		int GetCurrentHintIndex ()
		{
				// Welcome pack B continues the hint numbering after the first sequence's levels.
				// With 30 levels in sequence 0, level 2 of pack B uses hint index 32.
				if (LevelSequenceController.controller.CurrentLevelSequence.IsWelcomePackB ()) {
						return menuLevelSequences.levelSequences [0].LevelCount + LevelSequenceController.controller.CurrentLevelIndex;
				}
				return LevelSequenceController.controller.CurrentLevelIndex;
		}
		
		string GetCurrentHint ()
		{
				if (LevelSequenceController.controller.CurrentLevelSequence.IsWelcomePack ()) {						
						if (!hasDb) {
								CreateDatabase ();
						}						
						if (LevelSequenceController.controller.CurrentLevelSequence.IsWelcomePack ()) {
								return hints [GetCurrentHintIndex ()];
						}
				}
				return null;
		}
		
		bool ShouldHintAutoFade ()
		{
				return true; // currently, all hints auto fade... so it's easy!
		}
		
		void CreateDatabase ()
		{
				// Hints for levels 1 to 60 are stored at indices 0 to 59, so a hint index of 60 or
				// more is out of range.
				hints = new string[60];
				for (int i = 0; i < 60; ++i) {
						hints [i] = Strings.HintLevel (i + 1).SafeGet ();
				}
				hasDb = true;
		}

}
