/*
 * Shows one gimmick icon in a list, with its name and an optional flash. Tapping it opens a chain
 * of tips popups. While the chain runs, the owning popup's tips lock is held. It is released when
 * a tip is missing or when the last tip in the chain closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ListpartGimmickIcon : UIWindow
{
	/// <summary>
	/// The delay before each tips popup is zero seconds.
	/// </summary>
	private const float TIPS_INTERVAL = 0.0f;

	[SerializeField]
	private UITexture m_gimmickIconTexture = null;

	[SerializeField]
	private UILabel m_gimmickIconName = null;

	[SerializeField]
	private GameObject m_flashObject = null;

	[SerializeField]
	private GameObject m_gimmickIconActive = null;

	[SerializeField]
	private UILabel m_gimmickIconActiveText = null;

	public int ListIndex
	{
		get { return m_listIndex; }
		set { m_listIndex = value; }
	}

	private int m_iconId = 0;
	private int m_tipsId = 0;
	private bool m_useFlash = false;

	private PopupGimmickIcon m_listWindow = null;
	/// <summary>
	/// The list index starts at -1 until a caller sets it through ListIndex.
	/// </summary>
	private int m_listIndex = -1;


	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_iconId		= UIUtil.GetData<int>			(data, "iconId"				, 0			);
		m_tipsId		= UIUtil.GetData<int>			(data, "tipsId"				, 0			);
		m_useFlash		= UIUtil.GetData<bool>			(data, "useFlash"			, false		);
		m_listWindow	= UIUtil.GetData<PopupGimmickIcon>(data, "PopupGimmickIcon"	, null		);

		// The texture is loaded only when the icon id is positive. Otherwise the texture already
		// set on the widget stays.
		if (m_gimmickIconTexture != null && 0 < m_iconId)
		{
			m_gimmickIconTexture.mainTexture = AssetManager.GetGimmickIcon(m_iconId);
		}
		UIUtil.SetText(m_gimmickIconName.gameObject, UIUtil.GetData<string>(data, "gimmickName", string.Empty));
		// The flash and the active marker share one flag, so they always appear together.
		UIUtil.SetActive(m_flashObject, m_useFlash);
		UIUtil.SetActive(m_gimmickIconActive, m_useFlash);

		UIUtil.SetText(m_gimmickIconActiveText.gameObject, UIManager.LocalizeKey("GIMMICK_HINT_ICON_ACTIVE"));
	}

	public void OnTapIcon()
	{
		if (m_listWindow != null)
		{
			// The lock is taken before the coroutine starts and stays held across the whole chain
			// of tips.
			m_listWindow.SetTipsOpenWindowLock(true);
		}
		StartCoroutine(OpenPopup(m_tipsId, TIPS_INTERVAL));
	}

	private IEnumerator OpenPopup(int tipsId, float interval = 0f)
	{
		TipsTable.TipsData tipsData = MasterDataAssets.GetTipsData(tipsId);
		// If the tip is missing, the lock is released here, because otherwise no popup would open
		// and no close callback would ever release it.
		if (tipsData == null)
		{
			Debug.LogError("TipsId " + tipsId + " is not found");
			if (m_listWindow != null)
			{
				m_listWindow.SetTipsOpenWindowLock(false);
			}
			yield break;
		}
		yield return new WaitForSeconds(interval);

		Dictionary<string, object> Param = new Dictionary<string, object>();
		Param.Add("TipsTitle", UIManager.LocalizeTitleKey(tipsData.SearchKey));
		Param.Add("TipsMessage", UIManager.LocalizeKey(tipsData.SearchKey));
		if (!string.IsNullOrEmpty(tipsData.ImagePath))
		{
			Param.Add("TipsImage", tipsData.ImagePath);
		}
		Param.Add("UseBackground", false);

		UIManager.ShowModal("PopupTips", Param, (cb) =>
		{
			// When a tip closes, the next positive tip id different from the current one opens.
			// Only the last tip in the chain releases the lock. A tip whose next id equals its own
			// ends the chain.
			if (0 < tipsData.NextTipsId && tipsData.NextTipsId != tipsId)
			{
				StartCoroutine(OpenPopup(tipsData.NextTipsId, TIPS_INTERVAL));
			}
			else if (m_listWindow != null)
			{
				m_listWindow.SetTipsOpenWindowLock(false);
			}
		});

		yield break;
	}
}
