using UnityEngine;

public class OnlyShowIfChinese : MonoBehaviour {
	
	bool isChinese=false;
	
	// Use this for initialization
	void Start () {
		// Evaluated once in Start. An inactive object does not re-check.
		isChinese = Localisation.GetLanguage() == SystemLanguage.Chinese;
		
		if(isChinese){
			this.gameObject.SetActive(true);
		}else{
			this.gameObject.SetActive(false);	
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
