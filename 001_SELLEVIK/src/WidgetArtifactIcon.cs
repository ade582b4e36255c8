/*
 * Shows one artifact slot's icon from its parameter dictionary. Initialize reads the parameters
 * and looks up the artifact's master data, then draws the icon, level and rarity. Each of these
 * shows only when master data exists and its bit is set in the view bits. InterpretParam has to
 * run first, because SetIcon, SetInfoView and SetCollider only read the fields it fills. The
 * collider and OnClick use the same condition, so the widget takes taps only when a tap opens the
 * detail popup. While the UI is preloading, only the base setup and the type reset run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アーティファクトアイコン共通Widget
/// One artifact's icon: "artifactId" (0 for an empty slot), "level", "index" (its place in a row),
/// "iconType" (where it is shown) and "viewBf" (what it shows, ARTIFACT_STATBF bits as an int or as
/// the enum). In a party detail a tap opens the artifact's detail popup.
/// </summary>
public class WidgetArtifactIcon : UICommonWidget
{
	/// ウィジェットのタイプ
	public enum TYPE
	{
		NONE          = 0x00,   //!< 初期化前状態
		DEFAULT       = 0x01,
		QUEST_CONFIRM = 0x02,   //!< クエスト確認のパーティで使われている場合 (タップは枠側)
		PARTY_DETAIL  = 0x03    //!< パーティ詳細で使われている場合 (タップで詳細)
	}

	#region SERIALIZE_FIELDS
	[SerializeField] private UITexture textureIcon;
	[SerializeField] private GameObject objectLevel;
	[SerializeField] private UILabel labelLevel;
	[SerializeField] private GameObject objectRare;
	[SerializeField] private UISprite spriteRare;
	[SerializeField] private GameObject objectEmpty;
	#endregion

	private int m_index;
	private int m_artifactId;
	private int m_level;
	private int m_viewBf;
	/// <summary>
	/// Used when the parameters give no type or give NONE.
	/// </summary>
	private WidgetArtifactIcon.TYPE m_iconType = WidgetArtifactIcon.TYPE.DEFAULT;
	private ArtifactMasterCache m_masterData;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		// The type is reset before the parameters are read, so a widget initialized again without
		// "iconType" goes back to DEFAULT and does not keep an earlier type.
		this.m_iconType = WidgetArtifactIcon.TYPE.DEFAULT;
		if(UIManager.IsPreloading()) {
			return;
		}
		this.InterpretParam(data);
		this.SetIcon();
		this.SetInfoView();
		this.SetCollider(this.m_iconType == WidgetArtifactIcon.TYPE.PARTY_DETAIL && this.m_masterData != null);
	}

	private void InterpretParam(Dictionary<string, object> _param)
	{
		this.m_index		= UIUtil.GetData<int>(_param, "index", 0);
		this.m_artifactId	= UIUtil.GetData<int>(_param, "artifactId", 0);
		this.m_level		= UIUtil.GetData<int>(_param, "level", 0);
		// NONE serves as "not given": a missing key and an explicit NONE both keep DEFAULT.
		WidgetArtifactIcon.TYPE _iconType = UIUtil.GetData<WidgetArtifactIcon.TYPE>(_param, "iconType", WidgetArtifactIcon.TYPE.NONE);
		if(_iconType != WidgetArtifactIcon.TYPE.NONE) {
			this.m_iconType = _iconType;
		}
		// viewBf comes as an int or as ARTIFACT_STATBF; without it the icon, level and rarity show.
		object _viewBf = (_param != null && _param.ContainsKey("viewBf")) ? _param["viewBf"] : null;
		// The enum test has to come first, because a boxed enum value is not matched by "is int"
		// and would otherwise fall through to the default.
		if(_viewBf is ARTIFACT_STATBF) {
			this.m_viewBf = (int)(ARTIFACT_STATBF)_viewBf;
		} else if(_viewBf is int) {
			this.m_viewBf = (int)_viewBf;
		} else {
			this.m_viewBf = (int)ARTIFACT_STATBF.PARTY_DETAIL;
		}
		// An id of 0 or less is an empty slot. m_masterData then stays null, which hides the icon,
		// level and rarity and turns the tap off.
		this.m_masterData = this.m_artifactId > 0 ? Singleton<ArtifactManager>.Instance.GetArtifactMaster(this.m_artifactId) : null;
	}

	public int GetArtifactId()
	{
		return this.m_artifactId;
	}

	public int GetIndex()
	{
		return this.m_index;
	}

	private bool isEnableView(ARTIFACT_STATBF _view)
	{
		// Every bit of _view must be set. For example, with m_viewBf 6 and a flag of 2, 6 & 2 = 2,
		// so it shows; with a flag of 1, 6 & 1 = 0, so it hides.
		return (this.m_viewBf & (int)_view) == (int)_view;
	}

	private void SetIcon()
	{
		bool _show = this.m_masterData != null && this.isEnableView(ARTIFACT_STATBF.ICON);
		if(this.textureIcon != null) {
			this.textureIcon.enabled = _show;
			if(_show) {
				AssetManager.SetArtifactIconTexture(this.m_masterData.AfId, this.textureIcon);
			}
		}
		if(this.objectEmpty != null) {
			// The empty placeholder shows whenever the icon is hidden. That includes a real
			// artifact whose ICON bit is cleared.
			this.objectEmpty.SetActive(!_show);
		}
	}

	private void SetInfoView()
	{
		// レベル
		bool _showLevel = this.m_masterData != null && this.m_level > 0 && this.isEnableView(ARTIFACT_STATBF.LEVEL);
		if(this.objectLevel != null) {
			this.objectLevel.SetActive(_showLevel);
		}
		if(_showLevel && this.labelLevel != null) {
			this.labelLevel.text = string.Format(UIManager.LocalizeKey("ARTIFACT_EQUIP_LEVEL_TEXT"), this.m_level);
		}

		// レア度
		bool _showRare = this.m_masterData != null && this.isEnableView(ARTIFACT_STATBF.RARE);
		if(this.objectRare != null) {
			this.objectRare.SetActive(_showRare);
		}
		if(_showRare && this.spriteRare != null) {
			// The sprite name is the Rarity value's text appended to the prefix; a rarity of 5
			// gives "gacha_rarity_5".
			this.spriteRare.spriteName = "gacha_rarity_" + this.m_masterData.Rarity.ToString();
		}
	}

	private void SetCollider(bool _enabled)
	{
		BoxCollider _collider = base.GetComponent<BoxCollider>();
		if(_collider != null) {
			_collider.enabled = _enabled;
		}
	}

	/// <summary>
	/// タップ時: パーティ詳細ではアーティファクトの詳細を開く
	/// </summary>
	public void OnClick()
	{
		// This repeats the collider's condition, so a tap that arrives anyway on any other type or
		// on an empty slot does nothing.
		if(this.m_iconType != WidgetArtifactIcon.TYPE.PARTY_DETAIL || this.m_masterData == null) {
			return;
		}
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add(PopupItemListDetail.KEY_ARTIFACT_ID, this.m_artifactId);
		args.Add("artifactLv", this.m_level);
		args.Add(PopupItemListDetail.KEY_CONFIRM, true);
		UIManager.ShowModal("PopupItemListDetail", args, null, false);
	}
}
