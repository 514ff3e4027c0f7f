using UnityEngine;

/// <summary>
/// Counts attempts and offers skipping a level for gold.
/// </summary>
public class SkipManager : MonoBehaviour
{
	private static SkipManager mInstance;
	public static SkipManager instance 
	{
		get 
		{
			if (mInstance == null) 
			{
				mInstance = FindObjectOfType (typeof(SkipManager)) as SkipManager;
				if (mInstance == null) 
				{
					GameObject obj = new GameObject ();
					obj.AddComponent<SkipManager> ();
					mInstance = obj.GetComponent<SkipManager> ();
				}
			}
			return mInstance;
		}
	}
	
	private int currentAmount;
	
	public int showHintTime = 3;
	
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void AddCurrentAmount()
	{
		currentAmount++;
		UnityEngine.Debug.Log(currentAmount+"");
		
		// Only the count that reaches showHintTime shows the notice; later counts stay silent until
		// ResetAmount.
		if(currentAmount == showHintTime)
		{
			ShowNotice.ShowNoticeOfInfo(Strings.CanSkipLevelUseGold, 1);
		}
	}
	
	public void ResetAmount()
	{
		UnityEngine.Debug.Log("ResetAmount");
		currentAmount = 0;
	}
}
