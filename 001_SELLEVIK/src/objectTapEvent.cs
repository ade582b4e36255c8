using UnityEngine;

/// <summary>
/// A tappable battle object (an enemy): a tap sends tapSendParam to targetGameObject's handler.
/// </summary>
public class objectTapEvent : MonoBehaviour
{
	public GameObject targetGameObject;
	public string tapSendParam = string.Empty;
	public string functionName = "enemyTapEvent";

	void OnClick()
	{
		if (targetGameObject != null)
		{
			targetGameObject.SendMessage(functionName, tapSendParam, SendMessageOptions.DontRequireReceiver);
		}
	}
}
