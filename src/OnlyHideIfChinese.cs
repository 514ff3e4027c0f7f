using UnityEngine;

public class OnlyHideIfChinese : MonoBehaviour {
	
	bool isChinese=false;
	
	// Use this for initialization
	void Start () {
		// Evaluated once in Start. A later language change does not re-run it.
		isChinese = Localisation.GetLanguage() == SystemLanguage.Chinese;
		
		if(isChinese){
			this.gameObject.SetActive(false);
		}else{
			this.gameObject.SetActive(true);	
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
