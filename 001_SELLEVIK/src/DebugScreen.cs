using UnityEngine;

public class DebugScreen : UIScreen {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void BtnClearCache()
	{
		Caching.CleanCache ();
		// Also wipes every PlayerPrefs key, including the stored "uuid" that the friend-list
		// requests read.
		PlayerPrefs.DeleteAll();
	}

	public void BtnMaxMana()
	{
	}
}
