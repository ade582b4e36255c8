/*
 * Shows a dungeon-result player card: frame art chosen by frame id, a name frame, rank, nickname,
 * the played monster's icon with its awakening border, and a no-guild marker. Tapping it opens
 * that user's profile popup. Initialize reads "UserData" and hides the card when the user id is
 * zero or below; otherwise it offsets depths, then builds the frame, the name frame and the user
 * parts.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetWithPlayer : UICommonWidget
{
	[Header("Frame Parts Objects"), SerializeField]
	private UITexture	m_frameBackground;
	[SerializeField]
	private UISprite[]	m_frameLeftSprites;
	[SerializeField]
	private UISprite[]	m_frameRightSprites;
	[SerializeField]
	private GameObject[] m_frameSideObjects;

	[Header("Name Frame Objects"), SerializeField]
	private UISprite m_userNameFrame;

	[Header("User Status Disp Objects"), SerializeField]
	private UILabel m_userRankLabel;
	[SerializeField]
	private UILabel m_nickNameLabel;
	[SerializeField]
	private GameObject m_rootMonsterIcon;
	[SerializeField]
	private GameObject m_noGuildObj;

	private DungeonResultData.UserData	m_resultUserData;
	private MonsterIconLight			m_monsterIconLight;
	/// <summary>
	/// Set while the profile popup is open, so repeated taps open only one popup.
	/// </summary>
	private bool						m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_isLock = false;
		if(UIManager.IsPreloading()) {
			return;
		}

		this.InterpretParam(data);
		if(this.m_resultUserData.UserId <= 0) {
			this.Hide();
			return;
		}
		this.OffsetDepth();
		this.SetupFrame();
		this.SetupNameFrame();
		this.SetupUser();
	}

	public override void OnFinal()
	{
		base.OnFinal();
		this.m_frameBackground.mainTexture = null;
		// Dropping the frame texture reference first lets UnloadUnusedAssets free that texture.
		Resources.UnloadUnusedAssets();
	}

	private void InterpretParam(Dictionary<string, object> _param)
	{
		this.m_resultUserData	= UIUtil.GetData<DungeonResultData.UserData>(_param, "UserData");
	}

	private void SetupFrame()
	{
		AssetManager.SetGeneralTexture(UserFrame.GetFrameBackgroundImage(this.m_resultUserData.FrameId), this.m_frameBackground);
		this.m_frameBackground.gameObject.SetActive(true);

		foreach(var _item in this.m_frameLeftSprites) {
			_item.spriteName = UserFrame.GetFrameLeftImage(this.m_resultUserData.FrameId);
		}
		foreach(var _item in this.m_frameRightSprites) {
			_item.spriteName = UserFrame.GetFrameRightImage(this.m_resultUserData.FrameId);
		}

		// Frame ids cycle through the side objects: 1→0, 2→1, 3→2, 4→0. A frame id of 0 gives -1
		// under C# remainder, so no side object is active.
		var _sideIdx = (this.m_resultUserData.FrameId - 1) % 3;
		for(var _i = 0; _i < this.m_frameSideObjects.Length; _i ++) {
			this.m_frameSideObjects[_i].SetActive(_i == _sideIdx);
		}
	}

	private void SetupNameFrame()
	{
		this.m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite(this.m_resultUserData.FrameId);
	}

	private void SetupUser()
	{
		this.m_userRankLabel.text = this.m_resultUserData.Level.ToString();
		this.m_nickNameLabel.text	   = this.m_resultUserData.NickName;
		if(this.m_monsterIconLight == null) {
			// The monster icon widget is created under m_rootMonsterIcon once and reused on later
			// setups.
			this.m_monsterIconLight = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, this.m_rootMonsterIcon.transform);
		}
		if(this.m_monsterIconLight != null) {
			monsterMasterData _monsData = masterDataManager.Instance.getMonsterMasterData(this.m_resultUserData.PlayMonsId);
			if(_monsData != null) {
				this.m_monsterIconLight.SetMonster(_monsData.MonsterId);
				bool _isAwake = UserMonster.IsMState(this.m_resultUserData.MStatBf, UserMonster.MSTATE_BF.AWAKE);
				bool _isExAwake = UserMonster.IsMState(this.m_resultUserData.MStatBf, UserMonster.MSTATE_BF.EXABI);
				// The attribute is passed only for awakened monsters and 0 otherwise; the EXABI
				// state is passed as a separate flag.
				MonsterManager.SetMonsterBorderTexture(_isAwake ? _monsData.Attribute : 0, this.m_monsterIconLight.MonsterBorder, this.m_monsterIconLight.MonsterKakusei, _isExAwake);
			}
		}
		this.m_noGuildObj.SetActive((this.m_resultUserData.GuildId <= 0));
	}

	public void OffsetDepth()
	{
		if(this.transform.parent != null) {
			// オフセットする
			UIWidget[] _widgets = this.gameObject.GetComponentsInChildren<UIWidget>(true);
			UIWidget _root = this.transform.parent.GetComponent<UIWidget>();
			if(_root != null && _widgets != null && _widgets.Length > 0) {
				foreach(UIWidget _uiWidget in _widgets) {
					// Every widget in this hierarchy, the object itself and inactive ones
					// included, gains the parent widget's depth; for example, 5 under a parent of
					// 100 becomes 105. Each further call adds the parent depth again.
					_uiWidget.depth = (_uiWidget.depth + _root.depth);
				}
			}
		}
	}

	public void OnTapIcon()
	{
		if(this.m_isLock) {
			return;
		}

		m_isLock = true;
		// The multiplayer button overlay stays hidden while the popup is open; the popup's close
		// callback restores it and clears the lock.
		GameObject homeOverlay = UIManager.Internal.GetOverlay("MultiPlayerBtnOverlay");
		if(homeOverlay != null) {
			homeOverlay.SetActive(false);
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userId", this.m_resultUserData.UserId);
		UIManager.ShowModal("PopupUserProfile", param, (x) => {
			m_isLock = false;
			if(homeOverlay != null) {
				homeOverlay.SetActive(true);
			}
		});
	}
}
