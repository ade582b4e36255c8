/*
 * Power-saving toggle over the OPTION_PERFORMANCE client value, which defaults to 4. Below 3
 * counts as on (on icon, slider at 1) and 3 or above as off. Swipe events record the last
 * direction, and power_UPDATE applies it, stores the value and sets the frame rate from it. Hide
 * saves the client data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalEnergySave : UIWindow
{
	[SerializeField] GameObject m_IconOn;
	[SerializeField] GameObject m_IconOff;
	[SerializeField] UISlider m_Slider;

	int m_powerMode;
	EasyTouch.SwipeType m_gestureType = EasyTouch.SwipeType.None;
	private bool Initialized = false;
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_powerMode = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.OPTION_PERFORMANCE, 4);
		// The slider starts from the OPTION_PERFORMANCE value, the same one the icons in Start use.
		m_Slider.value = m_powerMode >= 3 ? 0.0f : 1.0f;
		Initialized = true;
	}
	void Start()
	{
		SetupToggleButtons();
		// Removing each handler before adding it keeps it subscribed once even if Start runs
		// again; OnDestroy removes both.
		EasyTouch.On_Swipe -= OnTouchDown;
		EasyTouch.On_Swipe += OnTouchDown;
		EasyTouch.On_SwipeEnd -= OnTouchUp;
		EasyTouch.On_SwipeEnd += OnTouchUp;
	}

	public override void OnDestroy()
	{
		EasyTouch.On_SwipeEnd -= OnTouchUp;
		EasyTouch.On_Swipe -= OnTouchDown;
		base.OnDestroy();
	}

	public void SetupToggleButtons()
	{
		m_powerMode = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.OPTION_PERFORMANCE, 4);
		m_IconOn.SetActive(m_powerMode < 3);
		m_IconOff.SetActive(m_powerMode >= 3);
	}

	public override void Hide()
	{
		base.Hide();
		ClientDataMgr.SaveAll();
	}

	public void power_UPDATE()
	{
		if (!Initialized)
			return;

		// Swiping left while on stores 4 and swiping right while off stores 2. Any other swipe
		// leaves the mode as it is and only refreshes the display.
		if( m_powerMode < 3 && m_gestureType == EasyTouch.SwipeType.Left)
			m_powerMode = 4;
		else if(m_powerMode >= 3 && m_gestureType == EasyTouch.SwipeType.Right)
			m_powerMode = 2;

		m_Slider.value = m_powerMode >= 3 ? 0.0f : 1.0f;
		m_IconOn.SetActive(m_powerMode < 3);
		m_IconOff.SetActive(m_powerMode >= 3);
		ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.OPTION_PERFORMANCE, m_powerMode);
		// The mode number is cast straight to the frame-rate enum.
		UIUtil.maximumFrameRate = (UIUtil.eFrameRateType)m_powerMode;
	}

	public void OnTouchDown(Gesture gesture)
	{
		m_gestureType = gesture.swipe;
	}
	public void OnTouchUp(Gesture gesture)
	{

	}



}
