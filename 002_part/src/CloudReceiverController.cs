/*
 * Passes an update key on to NpCloudController.updateNotification, which calls the registered
 * callback.
 */
using UnityEngine;

public class CloudReceiverController : MonoBehaviour
{
    private void receiver(string updateKey)
	{
		NpCloudController.updateNotification(updateKey);
	}
}
