using UnityEngine;

public class UpdateLocalizeKey : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Localises this object's labels once, when it starts.
		UIUtil.LocalizeObject(this.gameObject, false);
	}
}
