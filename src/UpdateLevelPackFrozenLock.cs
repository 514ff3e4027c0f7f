/*
 * In Simplified Chinese, removes the fade overlay and hides a level pack's lock once the pack is
 * unlocked, playing the thaw animation the first time. Store and iCloud updates re-run the check.
 * In other languages, Start removes this component and OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MenuButtonLevelPack))]

public class UpdateLevelPackFrozenLock : MonoBehaviour {

	private bool isChinese = false;
	public MenuButtonLevelPack mblp;
	public OnClickFadeOverlay ocfo;
	public string levelPackId;

	public Animation thawAnimation;
	public GameObject lockGO;
	bool hasAnimated = false;
	
	protected void Awake() {
		StoreKit.storeKitUpdated += Resync;
		iCloudSync.iCloudUpdated += Resync;
	}
	
	protected void OnDestroy() {
		StoreKit.storeKitUpdated -= Resync;
		iCloudSync.iCloudUpdated -= Resync;
	}
	
	// Use this for initialization
	void Start () {
		isChinese = Localisation.GetLanguage() == SystemLanguage.ChineseSimplified;
		if (isChinese)
		{
			Destroy(ocfo);
			if (!mblp) {
				mblp = gameObject.GetComponent<MenuButtonLevelPack>();
				if (!mblp)
				{
					// With no pack button found, the lock is simply hidden and no unlock check
					// runs.
					lockGO.SetActive(false);
				}
			}
			if (mblp)
			{
				levelPackId = mblp.GetLevelSequence.productIdentifier;
				CheckIfVisible();
			}
		}
		else
		{
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Resync()
	{
		CheckIfVisible();
	}
	
	void CheckIfVisible()
	{
		if (mblp.GetLevelSequence.HasUnlockedPack())
		{
			if (!hasAnimated)
			{
				StartCoroutine(AnimateThawing());
			}
			else
			{
				HideLockSprites();
			}
		}
	}

	public IEnumerator AnimateThawing()
	{
		if (!hasAnimated)
		{
			thawAnimation.Play();
			// Waits frame by frame for the animation to end, then hides the lock and marks it
			// animated so later checks skip the thaw.
			while (thawAnimation.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		HideLockSprites();
	}

	void HideLockSprites()
	{
		hasAnimated = true;
		lockGO.SetActive(false);
	}
}
