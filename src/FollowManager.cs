using UnityEngine;
/// <summary>
/// Lays out follow labels in order after the first label is sized, and hides egame-only labels for
/// other pay methods.
/// </summary>
public class FollowManager : MonoBehaviour {
	//put this firstLabel's relativeSize should not be zero
	public UILabel firstLabel;
	//lables top to bottom in the follow manager
	public PutLabelAfterLabel[] labelsTopToBottom;
	public PutLabelAfterLabel[] needHideLabelsInNotEgame;

	void Start () {
		// The first label is marked changed so its size is recalculated before the labels after it
		// read it.
		firstLabel.MarkAsChanged();
		Vector2 firstLabelSize = firstLabel.relativeSize;
		// Labels update top to bottom because each one is placed relative to the label before it.
		foreach(PutLabelAfterLabel label in labelsTopToBottom){
			label.UpdateLayout();
		}
		if(ChinaMarketManager.instance.payMethod != ChinaPayMethod.egame){
			foreach(PutLabelAfterLabel label in needHideLabelsInNotEgame){
				label.gameObject.SetActive(false);	
			}
		}
	}
}
