/*
 * Draws a weapon icon with optional rarity, attribute, soul, skill-pattern, check, NEW and
 * unequipable overlays, each switched by a bit in m_viewBf, and turns presses into tap or
 * long-press callbacks. Initialize and UpdateData run the same chain: InterpretParam reads the
 * parameter dictionary into fields, _SetWeaponIcon loads or hides the texture, _SetInfoView
 * toggles each overlay, and _SetTapStatus sets the collider and callbacks for the widget type.
 * OnPress, OnRelease, OnDragOver and Update share m_isPress, m_isTapLock and m_pressTime to tell a
 * short tap from a held press.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器アイコン共通Widget
/// </summary>
public class WidgetWeaponIcon : UICommonWidget
{
	#region CONSTANTS
	/// 装備・所持武器一覧画面でのデフォルト表示フラグ
	public const int DEFAULT_VIEW_BF = (int)(WidgetWeaponIcon.CTRL_VIEW.RARE | WidgetWeaponIcon.CTRL_VIEW.ATTRIBUTE | WidgetWeaponIcon.CTRL_VIEW.SOUL | WidgetWeaponIcon.CTRL_VIEW.SKILL);

	/// 長押し判定の時間(sec)
	private const float LONG_TAP_SEC = 1f;
	#endregion

	/// ウィジェット表示要素のフラグビットマスク
	public enum CTRL_VIEW
	{
		/// <summary>
		/// Each value is a single bit, so values can be combined with | into m_viewBf and tested
		/// one at a time by isEnableView.
		/// </summary>
		NONE          = 0x00,
		RARE          = 0x01,
		ATTRIBUTE     = 0x02,
		SOUL          = 0x04,
		CHECK         = 0x08,
		NEW           = 0x10,
		SKILL         = 0x20,
		UNEQUIPABLE   = 0x40   //!< 装備不可状態か
	}

	/// ウィジェットのタイプ
	public enum TYPE
	{
		NONE          = 0x00,   //!< 初期化前状態
		DEFAULT       = 0x01,
		MONSTER_INFO  = 0x02,   //!< モンスター詳細画面、モンスター進化素材用インスタンスの場合
		PARTY_TOP     = 0x03,   //!< パーティ一覧上で使われているインスタンスの場合
		PARTY_DETAIL  = 0x04    //!< パーティ編成画面下部で使用されているインスタンスの場合
	}

	#region SERIALIZE_FIELDS
	[SerializeField] private UITexture textureIcon;
	[SerializeField] private GameObject objectRare;
	[SerializeField] private UISprite spriteRare;
	[SerializeField] private GameObject objectAttr;
	[SerializeField] private GameObject objectMark;
	[SerializeField] private GameObject objectSoul;
	[SerializeField] private UISprite[] objectSoulIcons;
	[SerializeField] private UISprite[] objectSoulIconsBack;
	[SerializeField] private GameObject objectNew;
	[SerializeField] private GameObject objectSkillPattern;
	[SerializeField] private UILabel labelUnEquipable;
	[SerializeField] private UITexture textureSkillPattern;
	#endregion

	#region PRIVATE_VARIABLE_REGION
	/// 武器ID
	private int m_weaponId;
	/// リストの何番目に配置されているか
	private int m_index;
	/// 武器覚醒段階
	private int m_soul;
	/// ウィジェットのタイプ
	private WidgetWeaponIcon.TYPE m_iconType;
	/// タイプ時のボタンタップ時の共通コールバック
	private System.Action<int> m_targetCallback;
	/// 汎用ボタンタップ時のコールバック
	private System.Action<int> m_tapCallback;
	/// 長押し時のコールバック
	private System.Action	m_longTapingCallback;
	/// 押された状態か
	private bool	m_isPress;
	/// 長押し判定の終了
	private bool	m_isTapLock;
	/// 押したタイミングの時間
	private float m_pressTime;
	/// 表示要素ビットフラグ
	private int m_viewBf = 0;
	/// ユーザー武器データ
	private UserWeaponData m_usrWpnData;
	/// 武器マスター情報
	private WeaponMasterCache m_wpnMasterData;
	#endregion


	#region INHERIT_FROM_UICOMMONWIDGET
	/// <summary>
	/// ウィジェットの初期化
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.m_isPress			= false;
		this.m_isTapLock		= false;
		this.m_tapCallback		= null;
		this.m_viewBf			= 0;
		this.m_soul				= 0;
		this.m_iconType 		= WidgetWeaponIcon.TYPE.DEFAULT;
		// While UIManager is preloading, the widget is only reset and gets no weapon data, icon or
		// tap setup.
		if(UIManager.IsPreloading()) {
			return;
		}

		this.InterpretParam(data);
		this._SetWeaponIcon();
		this._SetInfoView();
		this._SetTapStatus();
	}

	/// <summary>
	/// パラメータ更新処理
	/// </summary>
	public void UpdateData(Dictionary<string, object> _param)
	{
		this.InterpretParam(_param);
		this._SetWeaponIcon();
		this._SetInfoView();
		this._SetTapStatus();
	}
	#endregion

	#region FUNCTION_REGION
	/// <summary>
	/// 渡されたデータをもとにステータス変更
	/// </summary>
	private void InterpretParam(Dictionary<string, object> _param)
	{
		this.m_usrWpnData		= UIUtil.GetData<UserWeaponData>(_param, "UserWeaponData");
		int _wpnId, _soul;
		// A UserWeaponData entry takes precedence; the loose "weaponId" and "soul" keys are read
		// only when it is absent.
		if(this.m_usrWpnData == null) {
			_wpnId	= UIUtil.GetData<int>(_param, "weaponId");
			_soul	= UIUtil.GetData<int>(_param, "soul");
		} else {
			_wpnId	= this.m_usrWpnData.WeaponId;
			_soul	= this.m_usrWpnData.Soul;
		}

		// The callback and the icon type are replaced only when supplied, so an UpdateData call
		// without them keeps the earlier values.
		var _tagCb = UIUtil.GetData<System.Action<int>>(_param, "tageCallback");
		if(_tagCb != null) {
			this.m_targetCallback	= _tagCb;
		}

		WidgetWeaponIcon.TYPE _iconType = UIUtil.GetData<WidgetWeaponIcon.TYPE>(_param, "iconType", WidgetWeaponIcon.TYPE.NONE);
		if(_iconType != WidgetWeaponIcon.TYPE.NONE) {
			this.m_iconType		= _iconType;
		}

		// Unlike the fields above, the mask is overwritten on every call. When no "viewBf" is
		// passed it falls back to RARE|ATTRIBUTE|SOUL|SKILL = 0x01|0x02|0x04|0x20 = 0x27, which
		// leaves CHECK, NEW and UNEQUIPABLE off.
		this.m_viewBf = UIUtil.GetData<int>(_param, "viewBf", WidgetWeaponIcon.DEFAULT_VIEW_BF);

		// data
		this._SetData(_wpnId, _soul);
	}

	/// <summary>
	/// 武器IDの取得
	/// </summary>
	public int GetWeaponId()
	{
		return this.m_weaponId;
	}

	/// <summary>
	/// ウィジェットを押した時
	/// </summary>
	public void OnPress()
	{
		if(this.m_isTapLock) {
			return;
		}
		// While the lock from a long press or a drag is set, a new press is ignored; the following
		// OnRelease clears the lock.
		this.m_pressTime	= Time.time;
		this.m_isPress	= true;
	}

	/// <summary>
	/// ウィジェットを離した時
	/// </summary>
	public void OnRelease()
	{
		// After Update has already fired the long press, or after OnDragOver, this release only
		// clears the lock and fires neither the tap nor the long-release callback.
		if(this.m_isTapLock) {
			this.m_isPress		= false;
			this.m_pressTime	= Time.time;
			this.m_isTapLock	= false;
			return;
		}

		// The threshold is half of LONG_TAP_SEC, 0.5 s. For example, a press at 3.0 s and a
		// release at 3.4 s gives 0.4, which is not above 0.5, so the tap callback receives
		// m_index.
		if((Time.time - this.m_pressTime) > WidgetWeaponIcon.LONG_TAP_SEC / 2) {
			this._OnLongTapRelease();
		} else {
			this._OnTapRelease();
		}
		this.m_isPress		= false;
		this.m_pressTime	= Time.time;
	}

	/// <summary>
	/// ドラッグ・スクロールで押された状態が無効になった場合, 下の処理を無効とする
	/// </summary>
	public void OnDragOver()
	{
		this.m_isTapLock		= true;
		this.m_isPress		= false;
	}


	/// <summary>
	/// タップした時
	/// </summary>
	private void _OnTapRelease()
	{
		if(this.m_tapCallback != null) {
			this.m_tapCallback(this.m_index);
		}
	}

	/// <summary>
	/// 長押し時のタップ離した時
	/// </summary>
	private void _OnLongTapRelease()
	{
		if(this.m_longTapingCallback != null) {
			this.m_longTapingCallback();
		}
	}

	/// <summary>
	/// 長押し判定 Update
	/// </summary>
	private void Update()
	{
		// Each frame while held, passing 0.5 s calls _OnLongTaping, which clears m_isPress and
		// sets the lock so the long press fires once per press.
		if(this.m_isPress) {
			if((Time.time - this.m_pressTime) > WidgetWeaponIcon.LONG_TAP_SEC / 2) {
				this._OnLongTaping();
			}
		}
	}

	/// <summary>
	/// 長押し処理
	/// </summary>
	private void _OnLongTaping()
	{
		if(!this.m_isPress) {
			return;
		}
		if(this.m_longTapingCallback != null) {
			this.m_longTapingCallback();
		}
		this.m_isTapLock		= true;
		this.m_isPress		= false;
		this.m_pressTime		= Time.time;
	}


	/// <summary>
	/// 武器アイコンを設定する, 武器IDがなければ空にしておく
	/// </summary>
	private void _SetWeaponIcon()
	{
		// A weapon id of zero or below means an empty slot: the icon texture is disabled instead
		// of loaded.
		if(this.m_weaponId <= 0) {
			this._SetEmpty();
			return;
		}
		this._SetWeaponIconTexture();
	}

	/// <summary>
	/// 各情報の表示/非表示設定
	/// </summary>
	private void _SetInfoView()
	{
		// レア度
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.RARE) && this.m_wpnMasterData != null) {
			// Rarity 5, for example, selects the sprite "gacha_rarity_5". The rarity, attribute
			// and soul overlays all require m_wpnMasterData to be set.
			this.spriteRare.spriteName = "gacha_rarity_" + this.m_wpnMasterData.Rarity.ToString();
			this.spriteRare.gameObject.SetActive(true);
			this.objectRare.SetActive(true);
		} else {
			this.objectRare.SetActive(false);
		}

		// 属性
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.ATTRIBUTE) && this.m_wpnMasterData != null) {
			this.objectAttr.SetActive(true);
			UISprite _attr = this.objectAttr.GetComponent<UISprite>();
			if(_attr != null) {
				MonsterManager.SetAttributeSprite(this.m_wpnMasterData.Attribute, _attr);
			}
		} else {
			this.objectAttr.SetActive(false);
		}

		// スキル
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.SKILL)) {
			// User weapon data supplies its own skill master. Otherwise the skill comes from the
			// growth master for the weapon id and soul, which needs both of them above zero.
			if(this.m_usrWpnData != null) {
				this.objectSkillPattern.SetActive(true);
				MonsterManager.SetSkillPatternIconTexture(this.m_usrWpnData.SkillMaster, this.textureSkillPattern);
			} else if(this.m_weaponId > 0 && this.m_soul > 0) {
				this.objectSkillPattern.SetActive(true);
				WeaponGrowthMasterCache _wpnGrowthMaster	= Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(this.m_weaponId, this.m_soul);
				MonsterManager.SetSkillPatternIconTexture(_wpnGrowthMaster.SkillMaster, this.textureSkillPattern);
			} else {
				this.objectSkillPattern.SetActive(false);
			}
		} else {
			this.objectSkillPattern.SetActive(false);
		}

		// チェック枠
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.CHECK)) {
			this.objectMark.SetActive(true);
		} else {
			this.objectMark.SetActive(false);
		}

		// NEW
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.NEW) || (this.m_usrWpnData != null && this.m_usrWpnData.IsNew)) {
			// NEW shows when the mask requests it or the user weapon is flagged new, except on
			// PARTY_TOP icons, where it always stays hidden.
			if(this.m_iconType != WidgetWeaponIcon.TYPE.PARTY_TOP) {
				this.objectNew.SetActive(true);
			} else {
				this.objectNew.SetActive(false);
			}
		} else {
			this.objectNew.SetActive(false);
		}

		// 覚醒レベル
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.SOUL) && this.m_wpnMasterData != null) {
			this.objectSoul.SetActive(true);
			// The same soul level fills both the front and the back sprite arrays, which differ
			// only in the last flag passed.
			WeaponManager.SetSoulIconSprite(this.m_soul, this.objectSoulIcons, false);
			WeaponManager.SetSoulIconSprite(this.m_soul, this.objectSoulIconsBack, true);
		} else {
			this.objectSoul.SetActive(false);
		}

		// 装備不可状態
		if(this.isEnableView(WidgetWeaponIcon.CTRL_VIEW.UNEQUIPABLE)) {
			// Setting the bit shows the label and grays the icon parts; clearing it restores
			// white, so the gray state follows the mask on every refresh.
			this.labelUnEquipable.gameObject.SetActive(true);
			this._SetGray(true);
		} else {
			this.labelUnEquipable.gameObject.SetActive(false);
			this._SetGray(false);
		}
	}

	/// <summary>
	/// データ設定
	/// </summary>
	private void _SetData(int _weaponId, int _soul)
	{
		// The master lookup runs only when the id changes. Initialize does not reset m_weaponId,
		// so a reused widget given the same id keeps its earlier master.
		if(_weaponId != this.m_weaponId) {
			this.m_wpnMasterData = Singleton<WeaponManager>.Instance.GetWeaponMaster(_weaponId);
			this.m_weaponId = _weaponId;
		}
		// A soul of zero or below leaves the stored value unchanged; because Initialize resets it
		// to 0, a weapon passed without a soul shows soul 0.
		if(_soul > 0) {
			this.m_soul	= _soul;
		}
	}

	/// <summary>
	/// 武器アイコン空の時の処理
	/// </summary>
	private void _SetEmpty()
	{
		if(this.textureIcon != null) {
			this.textureIcon.enabled = false;
		}
	}

	/// <summary>
	/// 武器アイコンの読み込み
	/// </summary>
	private void _SetWeaponIconTexture()
	{
		AssetManager.SetWeaponIconTexture(this.m_weaponId, this.textureIcon);
	}

	/// <summary>
	/// タップ時動作の設定, WidgetTypeで動作状態を設定している
	/// </summary>
	private void _SetTapStatus()
	{
		this.m_tapCallback = null;
		this.m_longTapingCallback = null;
		System.Action _callback = null;

		// NONE has no case and would leave the collider untouched. InterpretParam never stores
		// NONE and Initialize sets DEFAULT, so one of the cases below runs.
		switch(this.m_iconType)
		{
			case WidgetWeaponIcon.TYPE.MONSTER_INFO:
			case WidgetWeaponIcon.TYPE.PARTY_TOP:
			if(this.m_weaponId <= 0) {
				this._SetCollider(false);
			} else {
				this._SetCollider(true);
				this.m_tapCallback = this.m_targetCallback;
				this.m_longTapingCallback = _callback;
			}
			break;

			case WidgetWeaponIcon.TYPE.DEFAULT:
			this._SetCollider(false);
			break;

			case WidgetWeaponIcon.TYPE.PARTY_DETAIL:
			if(this.m_weaponId <= 0) {
				this._SetCollider(false);
			} else {
				this._SetCollider(true);
				// The lambda reads m_weaponId and m_soul when tapped, not when built, so a later
				// UpdateData changes what the modal shows; the index argument is ignored.
				System.Action<int> cb = (int val) =>
				{
					Dictionary<string, object> args = new Dictionary<string, object>
					{
						{ "WeaponId", m_weaponId },
						{ "ForceDispSoul", m_soul },
			            { "OtherUser", true }
					};
					UIManager.ShowModal("ModalWeaponInformation", args, null, false);
				};
				this.m_tapCallback = cb;
			}
			break;
		}
	}


	/// <summary>
	/// 引数のビットマスクをチェックして処理を行う
	/// </summary>
	private bool isEnableView(WidgetWeaponIcon.CTRL_VIEW ctrlView) {
		// Example: with m_viewBf 0x27, RARE gives 0x27 & 0x01 = 0x01, so the result is true; CHECK
		// gives 0x27 & 0x08 = 0, so the result is false.
		return ((this.m_viewBf & (int)ctrlView) == (int)ctrlView);
	}

	/// <summary>
	/// 引数のビットマスクをチェックして処理を行う
	/// </summary>
	private void setView(WidgetWeaponIcon.CTRL_VIEW ctrlView) {
		this.m_viewBf |= (int)ctrlView;
	}

	/// <summary>
	/// ビットマスクをチェックして処理を行う
	/// </summary>
	private void cancelView(WidgetWeaponIcon.CTRL_VIEW ctrlView) {
		// 0xFFFF XOR the flag keeps every low 16 bit except that one; for CHECK this gives 0xFFF7.
		// The AND then clears just that bit in m_viewBf, along with any bits above the low 16.
		int _ctrl = (int)System.UInt16.MaxValue;
		_ctrl = _ctrl ^ (int)ctrlView;
		this.m_viewBf &= _ctrl;
	}

	/// <summary>
	/// ブロッククロイダーの有効/無効
	/// </summary>
	private void _SetCollider(bool _enabled)
	{
		var _collider = base.GetComponent<BoxCollider>();
		if(_collider != null) {
			_collider.enabled = _enabled;
		}
	}

	/// <summary>
	/// グレー状態にする
	/// </summary>
	private void _SetGray(bool _isGray)
	{
		Color32 _color = Color.white;
		if(_isGray) {
			_color = Color.gray;
		}

		if(this.textureIcon != null) {
			this.textureIcon.color = _color;
		}
		// Requires a child named "IMAGE" under objectRare; when FindChild returns null, the
		// .gameObject access throws.
		UISprite _rareBack = this.objectRare.transform.FindChild("IMAGE").gameObject.GetComponent<UISprite>();
		if(_rareBack != null) {
			_rareBack.color = _color;
		}
		if(this.spriteRare != null) {
			this.spriteRare.color = _color;
		}
		UISprite _attrSprite = this.objectAttr.GetComponent<UISprite>();
		if(_attrSprite != null) {
			_attrSprite.color = _color;
		}
		UISprite _newSprite = this.objectNew.GetComponent<UISprite>();
		if(_newSprite != null) {
			_newSprite.color = _color;
		}
	}
	#endregion


	/// ログ表示
	[System.Diagnostics.Conditional("DEBUG_WIDGET_WEAPON_ICON")]
	private void _DebugLog(object message)
	{
		// Runs only in builds that define DEBUG_WIDGET_WEAPON_ICON; in other builds the calls are
		// removed together with their arguments.
		Debug.Log("<color=#e6add8ff>[WWpnIcon] " + message + "</color>");
	}

}
