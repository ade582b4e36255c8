using System;
using UnityEngine;

/// <summary>
/// Opens the device's mail form, filled in, through a mailto link.
/// </summary>
public static class NpSendMailController
{
	public static void OpenMailForm(string to, string subject, string body)
	{
		Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", to ?? string.Empty, Uri.EscapeDataString(subject ?? string.Empty), Uri.EscapeDataString(body ?? string.Empty)));
	}
}
