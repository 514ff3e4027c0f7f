/*
 * Gives a menu screen its title and number based on its type, and later pushes them to a
 * TitleBanner. When it wakes, it also reports screen views for the Instructions and LevelPacks
 * types. For the TitleScreen type, it raises a static event only on the first title screen since
 * the process started. SetActiveSequence recolours the banner for a level sequence and refreshes
 * it only if a banner has already been taken.
 */
using System;
using UnityEngine;

public class MenuObject : MonoBehaviour
{
	private TitleBanner Banner;
	private string menuName;
	private string number;

	public enum Type
	{
		TitleScreen,
		Instructions,
		LevelPacks,
		LevelSelect,
		Shop
	}
	
	public bool requiresBanner;
	public string bannerSpriteName = string.Empty;
	public Color bannerColor = Color.white;
	public LevelSequenceColors sequenceColors;
	public Type type;

	public string Title { get { return this.menuName; } }

	public string Number { get { return this.number; } }

	public bool RequiresBanner { get { return this.requiresBanner; } }
	
	public string BannerSpriteName { get { return this.bannerSpriteName; } }

    /// <summary>
    /// Static, so it is shared by all instances and resets only when the process restarts.
    /// </summary>
    private static bool isFirstBoot = true;

	protected void Awake()
	{
		switch (this.type)
		{
			case Type.Instructions:
            {
				this.number = string.Empty;
				this.menuName = Strings.InstructionsTitle;
                ScreenViewMetricEvent.PostScreenViewEvent(ScreenViewMetricEvent.SCREEN.INSTRUCTIONS_SCREEN);
            }
				break;
			case Type.LevelPacks:
            {
				this.number = string.Empty;
				this.menuName = Strings.LevelPacksTitle;
                ScreenViewMetricEvent.PostScreenViewEvent(ScreenViewMetricEvent.SCREEN.PACK_SELECT_SCREEN);
            }
				break;
			case Type.Shop:
            {
                this.number = string.Empty;
                this.menuName = Strings.ShopPacksTitle;
            }
                break;
			case Type.TitleScreen:
                if (isFirstBoot)
                {
                    if (firstBootToTitleScreenEvent != null)
                    {
                        firstBootToTitleScreenEvent();
                    }
                    // Cleared even when no one listens, so the event can never fire on a later
                    // title screen.
                    isFirstBoot = false;
                }
				break;
			// LevelSelect sets no title here and keeps whatever OverrideTitle supplies.
			case Type.LevelSelect:
				break;
			default:
				Debug.LogWarning("MenuObject type not set on " + this.menuName);
				break;
		}
	}

	public void TakeBanner(TitleBanner banner)
	{
		this.Banner = banner;
		this.Banner.SetTitle(this.Title, this.BannerSpriteName, this.bannerColor);
		this.Banner.SetNumber(this.Number);
	}
	
	/// <summary>
	/// Only stores the values. The banner sees them at the next TakeBanner or SetActiveSequence
	/// call.
	/// </summary>
	public void OverrideTitle(string menuName, string number = "")
	{
		this.menuName = menuName;
		this.number = number;
	}

	public void SetActiveSequence(LevelSequence sequence)
	{
		this.bannerColor = this.sequenceColors.GetBannerColorForSequence(sequence);
		if (this.Banner != null)
		{
			this.Banner.SetTitle(this.Title, this.BannerSpriteName, this.bannerColor);
			
			// An empty number is not pushed, so a number the banner already shows is kept.
			if (!string.IsNullOrEmpty(this.Number))
			{
				this.Banner.SetNumber(this.Number);
			}
		}
	}

    public static event Action firstBootToTitleScreenEvent;
}
