// Stands in for the push-notification plug-in: a plain stand-in, registration fails and nothing is ever delivered; scheduled local notifications are only listed.
using System.Collections.Generic;

public static class NpPushController
{
	public delegate void ServerSendSuccess();

	public delegate void ServerSendError();

	private static readonly List<int> registered = new List<int>();

	/// <summary>There is no push service here: the error callback answers.</summary>
	public static void InitPush(string senderId, ServerSendSuccess onSuccess, ServerSendError onError)
	{
		if (onError != null)
		{
			onError();
		}
	}

	public static void LocalPushSend(string message, int requestId, int waitSec, int notifyId, int iconId)
	{
		if (!registered.Contains(notifyId))
		{
			registered.Add(notifyId);
		}
	}

	public static void CancelLocalNotifications(int notifyId)
	{
		registered.Remove(notifyId);
	}

	public static void CancelAllLocalNotifications()
	{
		registered.Clear();
	}

	public static List<int> GetRegisterNotification()
	{
		return new List<int>(registered);
	}
}
