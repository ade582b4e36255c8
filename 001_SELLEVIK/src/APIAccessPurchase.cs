using System.Collections;
using UnityEngine;

/// <summary>
/// A purchase of a store product (APIAgent.AccessPurchase, which PurchaseManager has replaced):
/// it holds the agent's purchase slot for one frame and tells the client it failed, as the
/// billing plug-in of this device has no store to pay in.
/// </summary>
public class APIAccessPurchase : APIAccessBase
{
	private string m_productId;

	public override void Reset()
	{
		base.Reset();
		m_productId = null;
	}

	public void SetAccess(string productId, Component client, string strSuccessCB, string strErrorCB, string strCancelCB)
	{
		Reset();
		base.SetAccess(client, strSuccessCB, strErrorCB);
		m_productId = productId;
	}

	public override bool IsValid()
	{
		return m_productId != null;
	}

	public override bool IsBlockUI()
	{
		return IsValid();
	}

	public override IEnumerator Update()
	{
		if (IsValid())
		{
			Debug.LogWarning("APIAccessPurchase: no store for " + m_productId + ", nothing is paid");
			CallbackForClient();
			Reset();
		}
		return null;
	}
}
