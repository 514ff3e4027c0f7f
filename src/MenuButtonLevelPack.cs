/*
 * Shows one level pack as a button. SetLevelSequence binds the pack and builds its icons, and
 * SetupCompletionTick and SetUpColorBadge add child sprites under this object. Sync then refreshes
 * the labels and the sprites' visibility from the pack's state. Sync reads the tick and both
 * overlays, so both setup calls must run before it.
 */
using UnityEngine;

/// <summary>
/// A pack's button on the level packs screen: name, description, completion tick, colour badge and lock. A tap
/// opens the pack's level list, or broadcasts the incomplete-pack popup while the pack is locked.
/// </summary>
public class MenuButtonLevelPack : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public LevelSequenceButton levelSequenceButton;
	public LevelPackIconsMesh iconsMesh;

	private LevelSequence sequence;
	private LevelSequenceColors colors;
	private UISprite tick;
	private UISprite purchasedOverlay;
	private UISprite unpurchasedOverlay;

	public LevelSequence GetLevelSequence { get { return sequence; } }

	public void SetLevelSequence(LevelSequence sequence)
	{
		this.sequence = sequence;
		if (levelSequenceButton != null)
		{
			levelSequenceButton.levelSequence = sequence;
			levelSequenceButton.BuildIcons();
		}
		if (iconsMesh != null)
		{
			iconsMesh.BuildMeshes(sequence);
		}
	}

	public void SetupCompletionTick(UISprite tickPrefab, Vector3 tickPosition)
	{
		tick = AddSprite(tickPrefab, tickPosition);
	}

	public void SetUpColorBadge(LevelSequenceColors colors, UISprite unpurchasedOverlayPrefab, Vector3 unpurchasedOverlayPosition, UISprite purchasedOverlayPrefab, Vector3 purchasedOverlayPosition)
	{
		this.colors = colors;
		unpurchasedOverlay = AddSprite(unpurchasedOverlayPrefab, unpurchasedOverlayPosition);
		purchasedOverlay = AddSprite(purchasedOverlayPrefab, purchasedOverlayPosition);
		// The badge colour is looked up from the sequence, so SetLevelSequence must already have
		// run.
		unpurchasedOverlay.color = GetSpriteColor();
		purchasedOverlay.color = GetSpriteColor();
	}

	private UISprite AddSprite(UISprite prefab, Vector3 localPosition)
	{
		UISprite sprite = GameObjectUtil.InstantiateItemAsChildOf(prefab.gameObject, gameObject).GetComponent<UISprite>();
		sprite.transform.localPosition = localPosition;
		return sprite;
	}

	public void Sync()
	{
		bool unlocked = sequence.HasUnlockedPack();
		nameLabel.text = sequence.Name;
		// A free pack gets its unlocked description even while HasUnlockedPack is false.
		descriptionLabel.text = sequence.GetPackDescription(sequence.isLevelPackFree || unlocked);
		tick.enabled = sequence.HasCompletedSequence();
		purchasedOverlay.enabled = unlocked;
		unpurchasedOverlay.enabled = !unlocked;
		if (levelSequenceButton != null)
		{
			levelSequenceButton.RefreshIcons();
		}
	}

	public Color GetSpriteColor()
	{
		return colors.GetBadgeColorForSequence(sequence);
	}

	private void OnClick()
	{
		// Taps are ignored while menu input is off, as it is from the start of a load into the
		// game.
		if (MenuManager.MenuInputEnabled)
		{
			// The lock is checked at tap time rather than taken from the last Sync, so an unlock
			// made since then still opens the pack.
			if (sequence.HasUnlockedPack())
			{
				MenuManager.GotoMenu(sequence, LevelSequenceController.UNLIMITED);
			}
			else
			{
				LevelPackIncompletePopup.BroadcastPopup();
			}
		}
	}
}
