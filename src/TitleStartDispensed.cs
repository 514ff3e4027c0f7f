/*
 * Labels a title dispenser with one character of a localized string, chosen by its 1-based num,
 * and scales its panel by the camera's orthographic size.
 */
using UnityEngine;

public class TitleStartDispensed : MonoBehaviour {
    public Cell cell;
    public int num;

    public UILabel label;

    public UIPanel panelToFixScaleOn;

    private char GetLetter(int num) {
        string chars = Strings.TitleStartCharacters;
        int index = num - 1;
        // A num past the string's end logs a warning and shows a space.
        if (index >= chars.Length) {
            Debug.LogWarning("Localised string: " + chars + " has no letter index for " + index);
            return ' ';
        }

        return chars[index];
    }

    public void FixScale(Camera theCamera) {
        panelToFixScaleOn.transform.localScale = new Vector3(theCamera.orthographicSize, theCamera.orthographicSize, theCamera.orthographicSize);
    }

    protected void Start() {
        label.text = GetLetter(num).ToString();
    }
}
