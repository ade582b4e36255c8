/*
 * UI windows built on UIWindow. Each one reads settings from a data dictionary in Initialize,
 * fills labels and textures, and overrides Hide so that closing can wait for an animation or an
 * API reply. Several use coroutines that poll at each end of frame until an animation stops before
 * acting. WindowTreasureIsland either closes at once or first starts a merchant info request; it
 * then closes from either callback and opens a merchant popup only when items exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowPuzzleGimmick : UIWindow
{
	[SerializeField]
	private UITexture imageTexture;

	[SerializeField]
	private UILabel titleText;

	[SerializeField]
	private UILabel bodyText;

	/// <summary>
	/// When true, Hide plays a close animation first; HideAnim clears it before calling Hide again,
	/// so the second call reaches base.Hide instead of looping.
	/// </summary>
	private bool m_isGimmickHelp;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_LIGHT_MOVE);
	}

	/// <summary>
	/// A null argument leaves the current texture or texts unchanged; a single key supplies both
	/// the title and the body.
	/// </summary>
	public void setInfo(string _file, string _key, bool _isGimmickHelp = false)
	{
		if (_file != null)
		{
			imageTexture.mainTexture = AssetManager.Tutorial.GetTexture(_file);
		}
		if (_key != null)
		{
			titleText.text = UIManager.LocalizeTitleKey(_key);
			bodyText.text = UIManager.LocalizeKey(_key);
		}
		m_isGimmickHelp = _isGimmickHelp;
	}

	public override void Hide()
	{
		if (m_isGimmickHelp)
		{
			StartCoroutine(HideAnim());
		}
		else
		{
			base.Hide();
		}
	}

	private System.Collections.IEnumerator HideAnim()
	{
		Animation anim = GetComponent<Animation>();
		// A Hide call made while any animation plays does nothing, so a repeat Hide during the
		// close animation neither restarts it nor closes early.
		if (!anim.isPlaying)
		{
			anim.Play("GimmickHelpClose");
			yield return new WaitForEndOfFrame();
			while (anim.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
			m_isGimmickHelp = false;
			Hide();
		}
	}
}

public class WindowSeedStoneItem : UIWindow
{
	private const float FINGER_OFFSET = 100f;

	[SerializeField]
	private Transform m_iconAnchor;

	[SerializeField]
	private UILabel m_description;

	[SerializeField]
	private UILabel m_title;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if (data == null)
		{
			return;
		}
		if (data.ContainsKey("Icon"))
		{
			// Icon must be a Transform. It is reparented under the anchor with zero position and
			// unit scale, then toggled off and on so its disable and enable handlers run under the
			// new parent.
			Transform transform = (Transform)data["Icon"];
			transform.parent = m_iconAnchor;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			transform.gameObject.SetActive(value: false);
			transform.gameObject.SetActive(value: true);
		}
		if (data.ContainsKey("Height"))
		{
			// Height must be a boxed float, since unboxing an int as float throws. The window
			// moves to that world y, then rises 100 units locally; for example, Height 2 gives
			// world y 2, then local y plus 100.
			Vector3 position = base.transform.position;
			position.y = (float)data["Height"];
			base.transform.position = position;
			base.transform.localPosition += Vector3.up * 100f;
		}
		if (m_title != null && data.ContainsKey("Title"))
		{
			m_title.text = (string)data["Title"];
		}
		if (m_description != null && data.ContainsKey("Description"))
		{
			m_description.text = (string)data["Description"];
		}
	}
}

public class WindowTipsMenu : UIWindow
{
	[SerializeField]
	private GameObject goListViewObject;

	private ScrollViewSystem m_ViewSystem;

	/// <summary>
	/// Reset to false on each Initialize; rows reach it through the window reference they carry.
	/// </summary>
	private bool m_tipsOpenLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_tipsOpenLock = false;
		Wait();
	}

	public override void OnFinal()
	{
		base.OnFinal();
	}

	private void Wait()
	{
		StartCoroutine(WaitForAnimation());
	}

	private IEnumerator WaitForAnimation()
	{
		// Building the list waits two frames, then waits until IsAnimationPlaying is false.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		while (IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame();
		}
		cb_ListOK();
	}

	private void cb_ListOK()
	{
		// Builds one dictionary per row, each carrying this window. A hint row comes first when
		// the flag is set; for example, flag on and 3 tips gives 4 rows with the hint at index 0.
		m_ViewSystem = goListViewObject.GetComponent<ScrollViewSystem>();
		m_ViewSystem.Init();
		if (m_ViewSystem.ScrollView != null)
		{
			SetPanelDepthByParent(m_ViewSystem.ScrollView.panel, 1);
		}
		List<TipsTable.TipsData> tipsList = MasterDataAssets.GetTipsList(1);
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		if (masterDataManager.Instance.monsterTopPartyHintButtonFlg)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("synergyMonsterPartyHint", true);
			dictionary.Add("WindowTipsMenu", this);
			list.Add(dictionary);
		}
		for (int i = 0; i < tipsList.Count; i++)
		{
			Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
			dictionary2.Add("TipsData", tipsList[i]);
			dictionary2.Add("WindowTipsMenu", this);
			list.Add(dictionary2);
		}
		m_ViewSystem.SetData("ListTips", list, null);
	}

	public void GoWebsite()
	{
		Application.OpenURL("http://www.game-site.example/");
	}

	public override void Hide()
	{
		base.Hide();
	}

	public void SetTipsOpenWindowLock(bool _lock)
	{
		m_tipsOpenLock = _lock;
	}

	public bool IsLockedTipsWindow()
	{
		return m_tipsOpenLock;
	}
}

public class WindowTreasureIsland : UIWindow
{
	[SerializeField]
	private UITexture IslandHintTexture;

	[SerializeField]
	private UITexture BannerTexture;

	[SerializeField]
	private UILabel IslandHintLabel;

	[SerializeField]
	private UIPanel WrapPanel;

	[SerializeField]
	private GameObject DailyDropArea;

	/// <summary>
	/// Zero unless data supplies InfoID; OpenEventWebView searches for this id.
	/// </summary>
	private int InfoID;

	private WidgetDailyDropQuest WDD;

	private bool ForceHide;

	/// <summary>
	/// Missing keys keep the defaults; any supplied value must have the cast type, or unboxing
	/// throws.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN);
		string Message = string.Empty;
		string Hint = string.Empty;
		string Banner = string.Empty;
		if (data != null)
		{
			if (data.ContainsKey("Message"))
			{
				Message = (string)data["Message"];
			}
			if (data.ContainsKey("HintImage"))
			{
				Hint = (string)data["HintImage"];
			}
			if (data.ContainsKey("BannerImage"))
			{
				Banner = (string)data["BannerImage"];
			}
			if (data.ContainsKey("InfoID"))
			{
				InfoID = (int)data["InfoID"];
			}
			if (data.ContainsKey("ForceHide"))
			{
				ForceHide = (bool)data["ForceHide"];
			}
		}
		BuildUI(Hint, Message, Banner);
		// WindowIndicator must exist; WrapPanel gets a depth one above its header panel, so header
		// depth 10 gives 11.
		WindowIndicator obj = (WindowIndicator)UIManager.GetWindow("WindowIndicator");
		int depth = obj.header.GetComponent<UIPanel>().depth;
		SetPanelDepthByParent(WrapPanel, ++depth);
	}

	public void OpenEventWebView()
	{
		// Linear search that passes the matching index, not the id, to the popup; only the first
		// match opens, and no match shows nothing.
		for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
		{
			if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == InfoID)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("index", i);
				UIManager.ShowModal("PopupNewsInfo", dictionary, null);
				break;
			}
		}
	}

	private void BuildUI(string Hint, string Message, string Banner)
	{
		SetTutorialTexture(Hint, IslandHintTexture);
		SetTexture(Banner, BannerTexture);
		IslandHintLabel.text = Message;
		DoDailyDropBanner();
	}

	private void SetTutorialTexture(string File, UITexture Tex)
	{
		Tex.mainTexture = AssetManager.Tutorial.GetTexture(File);
	}

	private void SetTexture(string File, UITexture Tex)
	{
		Tex.mainTexture = AssetManager.LoadTexture(File, 1, 1, TextureFormat.RGBA4444);
	}

	public override void Hide()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_CLOSE);
		// A positive DungeonId delays closing until the API reply, and both callbacks end in
		// _Hide; a missing, zero or negative id closes at once.
		if (m_data.ContainsKey("DungeonId"))
		{
			APIAccessParameter aPIAccessParameter = new APIAccessParameter();
			aPIAccessParameter.m_nWorldDungeonId = (int)m_data["DungeonId"];
			if (aPIAccessParameter.m_nWorldDungeonId > 0)
			{
				// Callbacks are named by strings matching the public methods below, so keep them
				// in step when renaming.
				APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_GACHA_MERCHANT_INFO, this, "GachaMerchantSuccess", "GachaMerchantFail", aPIAccessParameter);
				return;
			}
		}
		_Hide();
	}

	public void GachaMerchantSuccess()
	{
		_Hide();
		// Opens only after hiding, and only when the info, its list and at least one item exist.
		if (masterDataManager.Instance.secretGachaMerchantInfo != null && masterDataManager.Instance.secretGachaMerchantInfo.ItemList != null && masterDataManager.Instance.secretGachaMerchantInfo.ItemList.Count > 0)
		{
			UIManager.ShowModal("PopupGachaMerchant", null);
		}
	}

	public void GachaMerchantFail()
	{
		_Hide();
	}

	public void _Hide()
	{
		base.Hide();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The first call creates the banner with ForceHide; later calls update it with a dictionary
	/// only when ForceHide is true, otherwise with null.
	/// </summary>
	private void DoDailyDropBanner()
	{
		if (WDD == null)
		{
			WDD = WorldWeeklyEventInfo.AddDailyDropBanner(DailyDropArea, ForceHide);
		}
		else if (ForceHide)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("ForceHide", ForceHide);
			WDD.UpdateData(dictionary, null);
		}
		else
		{
			WDD.UpdateData(null, null);
		}
	}
}
