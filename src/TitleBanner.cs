/*
 * Sets a title label's text, and changes the bar sprite and tint only when a bar sprite name is
 * given.
 */
using UnityEngine;

public class TitleBanner : MonoBehaviour {
	
	public UILabel titleLabel;
	public UILabel numberLabel;
	
	public UISprite barSprite;
	
	public void SetTitle(string title, string bar,Color col) {
		titleLabel.text = title;

        if (!string.IsNullOrEmpty(bar))
        {
            barSprite.spriteName = bar;
            barSprite.color = col;
        }
    }

    /// <summary>
    /// Called with no argument, it clears the number.
    /// </summary>
    public void SetNumber(string number = "") {
        if (numberLabel != null) {
            numberLabel.text = number;
        }
    }
}
