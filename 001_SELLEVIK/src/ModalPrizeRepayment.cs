/*
 * Shows a modal list of repayment prizes. Initialize marks the window as animating and starts a
 * coroutine that waits at least two frames and until the open animation ends, then sends the
 * reserve-repayment request under a spinner overlay. On success the prize list is read from
 * masterDataManager, one entry per prize is fed to the scroll view, and the scrollbar is shown
 * only for more than three entries. While the request or the opening wait is pending, Hide, and so
 * OnBack, does nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ModalPrizeRepayment : UIWindow
{
	[SerializeField]
	private ScrollViewSystem	m_ViewSystem	= null;

	[SerializeField]
	private GameObject	m_scrollbar = null;
	[SerializeField]
	private GameObject	m_scrollThumb = null;
	private List<AssetData>	m_prizeList = null;

	/// <summary>
	/// Set from sending the request until either handler runs; it stops a second request from being
	/// sent and blocks Hide.
	/// </summary>
	private bool IsWaitingResultAPI	= false;
	private bool WaitingAnimation 	= false;


	public override void OnBack()
	{
		Hide();
	}

	public override void Initialize ( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize ( data, cb );
		this.WaitingAnimation 	= true;
		StartCoroutine(WaitForWindowOpenAnimation());
	}

	private IEnumerator WaitForWindowOpenAnimation()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		while(IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		SendPrizeReserveAPI();
		this.WaitingAnimation 	= false;
	}

	public void	SendPrizeReserveAPI()
	{
		if(this.IsWaitingResultAPI == false)
		{
			UIManager.ShowOverlay("Spinner", null, null);
			this.IsWaitingResultAPI = true;
			APIAccessParameter _param = new APIAccessParameter();
			_param.m_parameterDictionary = new Dictionary<string, object>();

			// The two strings match the names of the private handlers below.
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_RESERVE_USER_REPAYMENT, this ,"SuccessPrizeReceive", "ErrorPrizeReceive", null, false);
		}
	}

	private void	SuccessPrizeReceive()
	{
		UIManager.CloseOverlay("Spinner");
		this.IsWaitingResultAPI = false;

		m_ViewSystem.Clear();
		m_prizeList	= masterDataManager.Instance.RepaymentAssetList;

		string HeaderTitle 			= UIManager.LocalizeKey("MISSION_RESULT_LISTPART_DESCRIPTION", "【{0}】達成報酬");
		m_ViewSystem.Init();

		if(m_ViewSystem.ScrollView != null)
		{
			SetPanelDepthByParent(m_ViewSystem.ScrollView.panel, 1);
		}
		if(m_ViewSystem.BarContainerPanel != null)
		{
			SetPanelDepthByParent(m_ViewSystem.BarContainerPanel, 1);
		}

		List<Dictionary<string,object>> data_list = new List<Dictionary<string, object>>();
		for(int i = 0; i < m_prizeList.Count; i++)
		{
			Dictionary<string,object> dic	= new Dictionary<string, object>();
			dic.Add("AssetData", m_prizeList[i]);
			data_list.Add(dic);
		}
		m_ViewSystem.SetData("ListPartPrizeOverview",data_list, null, true);

		// For example, 3 prizes hide the scrollbar and thumb, and 4 show them.
		bool active_flag = (3 < m_prizeList.Count) ? true : false;
		StartCoroutine(ScrollBarActive(active_flag));
	}

	/// <summary>
	/// Only the spinner and the busy flag are reset here; the scroll view is not filled, and the
	/// window can be closed again.
	/// </summary>
	private void	ErrorPrizeReceive()
	{
		UIManager.CloseOverlay("Spinner");
	
		this.IsWaitingResultAPI 	= false;
	}

	public override void Hide()
	{
		if( IsWaitingResultAPI || WaitingAnimation )
		{
			return;
		}
		base.Hide();
	}

	private IEnumerator ScrollBarActive( bool active )
	{
		yield return new WaitForEndOfFrame();

		UIUtil.SetActive(m_scrollbar, active);
		UIUtil.SetActive(m_scrollThumb, active);
	}


}
