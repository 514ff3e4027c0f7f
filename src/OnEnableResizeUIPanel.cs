/*
 * On enable, scales the panel to targetScale times manualHeight over the screen's longest side,
 * floored at 1, so a 512-pixel screen doubles it.
 */
using UnityEngine;

[RequireComponent( typeof (UIPanel))]
public class OnEnableResizeUIPanel : MonoBehaviour {

	public Vector3 targetScale = new Vector3(768, 768, 1);
	public float manualHeight = 1024;
	
	protected void OnEnable()
	{
		Vector2 screenSize = ScreenUtil.Size;
		float largestSide = Mathf.Max (screenSize.x, screenSize.y);
		
		float ratioScale = manualHeight/largestSide;
		
		if (ratioScale < 1) {
			ratioScale = 1;
		}
		
		Vector3 scale = targetScale * ratioScale;
		
		transform.localScale = scale;

	}

}
