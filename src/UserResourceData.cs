/*
 * Keeps the player's gold in a singleton found on first access that survives scene loads; gold is
 * loaded from encrypted prefs on Start and saved after every change.
 */
using UnityEngine;

public class UserResourceData : MonoBehaviour {
	
	private static UserResourceData mInstance;

	public static UserResourceData instance {
		get {
			if(mInstance == null) {
				mInstance = FindObjectOfType(typeof(UserResourceData)) as UserResourceData;
			}
			return mInstance;
		} 
	}

	private int goldAmount;

	public int GoldAmount {
		get {
			return goldAmount;
		}
	}

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		goldAmount = EncryptedPlayerPrefs.GetInt("Gold", 0);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SaveGold() {
		EncryptedPlayerPrefs.SetInt("Gold", goldAmount);
	}

	/// <summary>
	/// Negative values spend gold, and the total stops at 0, so 5 plus -8 gives 0.
	/// </summary>
	public void UpdateGold(int value) {
		goldAmount += value;
		if (goldAmount < 0) {
			goldAmount = 0;
		}
		SaveGold();
	}

	
}
