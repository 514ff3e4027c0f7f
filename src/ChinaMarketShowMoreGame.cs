using UnityEngine;

public class ChinaMarketShowMoreGame : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Reading instance creates a manager if the scene has none.
		if(ChinaMarketManager.instance.payMethod!=ChinaPayMethod.egame){
			gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		ChinaEgamePurchaseManager.instance.ShowMoreGame();
	}
}
