/*
 * Displays one weapon action skill: weapon name, description, use count, charge turns, type icon,
 * a nested skill-pattern widget and cooldown indicators that depend on whether the view type is
 * BATTLE. InterpretParam fills the growth and skill masters and the limit, charge and equip
 * fields, either from a UserWeaponData entry or from loose weapon id, soul, limit, charge and
 * equip keys. _SetInfoView then draws them, and does nothing until both masters are present.
 * Initialize sets the view type before InterpretParam because the missing-parameter error depends
 * on it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 武器スキルコンポーネント共通Widget
/// </summary>
public class WidgetWeaponSkillComponent : UICommonWidget
{
	#region CONSTANTS
	/// 長押し判定の時間(sec)
	private const float LONG_TAP_SEC = 1f;
	#endregion

	/// ウィジェットのタイプ
	public enum TYPE
	{
		/// <summary>
		/// UpdateData treats NONE as meaning "viewType" was not supplied and keeps the current
		/// type.
		/// </summary>
		NONE			= 0x00,   //!< 初期化前状態
		DEFAULT			= 0x01,
		BATTLE			= 0x02,   //!< バトル系
	}

	#region SERIALIZE_FIELDS
	[SerializeField] private GameObject m_rootWidgetSkillPattern;
	[SerializeField] private UILabel	m_wpnName;
	[SerializeField] private UILabel	m_description;
	[SerializeField] private UILabel	m_skillUseCnt;
	[SerializeField] private UILabel	m_skillCooldownTurn;
	[SerializeField] private UILabel	m_skillTypeIconText;
	[SerializeField] private UISprite	m_skillTypeIconImg;
	[SerializeField] private GameObject	m_cooldownObj;
	[SerializeField] private GameObject	m_cooldownUsableObj;
	[SerializeField] private GameObject	m_cooldownUnUsableObj;
	#endregion

	#region PRIVATE_VARIABLE_REGION
	/// リストの何番目に配置されているか
	private int m_index;
	/// ウィジェットのタイプ
	private WidgetWeaponSkillComponent.TYPE m_viewType;
	/// タイプ時のボタンタップ時の共通コールバック
	private System.Action<int> m_targetCallback;
	/// スキルパターンウィジット
	private WidgetSkillPattern	m_widgetSkillPattern;

	/// 武器スキルマスター
	private WeaponActionSkillMasterCache	m_wpSkillMaster;
	/// 武器マスター
	private WeaponGrowthMasterCache			m_wpGrowthMaster;
	/// 武器スキル使用回数
	private int								m_wpSkillLimitNum;
	/// 武器スキルのチャージターン数
	private int								m_wpSkillChargeTurn;
	/// 武器スキルが装備状態
	private bool                            m_wpSkillEquip;
	#endregion


	#region INHERIT_FROM_UICOMMONWIDGET
	/// <summary>
	/// ウィジェットの初期化
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if(UIManager.IsPreloading()) {
			return;
		}

		// once
		m_viewType = UIUtil.GetData<WidgetWeaponSkillComponent.TYPE>(data, "viewType", WidgetWeaponSkillComponent.TYPE.DEFAULT);

		// Initialize defaults the view type to DEFAULT, whereas UpdateData keeps the current type
		// when none is given.
		this.InterpretParam(data);
		this._SetInfoView();
	}


	/// <summary>
	/// パラメータ更新処理
	/// </summary>
	public void UpdateData(Dictionary<string, object> _param)
	{
		TYPE _viewType = UIUtil.GetData<WidgetWeaponSkillComponent.TYPE>(_param, "viewType", WidgetWeaponSkillComponent.TYPE.NONE);
		if(_viewType != WidgetWeaponSkillComponent.TYPE.NONE) {
			m_viewType	= _viewType;
		}

		this.InterpretParam(_param);
		this._SetInfoView();
	}
	#endregion

	#region FUNCTION_REGION
	/// <summary>
	/// 渡されたデータをもとにステータス変更
	/// </summary>
	private void InterpretParam(Dictionary<string, object> _param)
	{
		UserWeaponData userWpnData	= UIUtil.GetData<UserWeaponData>(_param, "UserWeaponData");
		// From user data, the limit and charge come straight from the skill master and the skill
		// counts as not equipped, so BATTLE mode shows the unusable indicator.
		if(userWpnData != null) {
			this.m_wpGrowthMaster		= userWpnData.GrowthMaster;
			this.m_wpSkillMaster		= userWpnData.SkillMaster;
			this.m_wpSkillLimitNum		= this.m_wpSkillMaster.LimitNum;
			this.m_wpSkillChargeTurn	= this.m_wpSkillMaster.ChargeTurn;
			this.m_wpSkillEquip			= false;
		} else {
			int _wpnId		= UIUtil.GetData<int>(_param, "weaponId");
			int _soul		= UIUtil.GetData<int>(_param, "soul");
			// -1 marks a value that was not supplied.
			int _limitNum	= UIUtil.GetData<int>(_param, "limitNum", -1);
			int _chargeTurn	= UIUtil.GetData<int>(_param, "chargeTurn", -1);
			bool _skillEquip	= UIUtil.GetData<bool>(_param, "skillEquip", false);
			// With a weapon id of zero or below, every field keeps its previous value.
			if(_wpnId > 0) {
				this.m_wpGrowthMaster	= Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(_wpnId, _soul);
				this.m_wpSkillMaster	= Singleton<WeaponManager>.Instance.GetWeaponSkillMaster(this.m_wpGrowthMaster != null ? this.m_wpGrowthMaster.SkillId : 0);

				// limit and turn
				if(_limitNum < 0 || _chargeTurn < 0) {
					if(this.m_wpSkillMaster != null) {
						this.m_wpSkillLimitNum		= this.m_wpSkillMaster.LimitNum;
						this.m_wpSkillChargeTurn	= this.m_wpSkillMaster.ChargeTurn;
					}
					if(m_viewType == WidgetWeaponSkillComponent.TYPE.BATTLE) {
						Debug.LogError("TYPE.BATTLE shortage param ln=" + _limitNum + " ct=" + _chargeTurn);
					}
				} else {
					this.m_wpSkillLimitNum		= _limitNum;
					this.m_wpSkillChargeTurn	= _chargeTurn;
				}

                // skill equip
                this.m_wpSkillEquip	= _skillEquip;
			}
		}
	}

	/// <summary>
	/// 各情報の表示/非表示設定
	/// </summary>
	private void _SetInfoView()
	{
		// Until both masters are set, nothing is redrawn and the earlier text stays.
		if(this.m_wpGrowthMaster == null) {
			return;
		}
		if(this.m_wpSkillMaster == null) {
			return;
		}

		// The skill-pattern widget is loaded and parented under the root once, then reused on
		// later refreshes.
		if(this.m_widgetSkillPattern == null) {
			WidgetSkillPattern _pattern = (WidgetSkillPattern)UIManager.LoadCommonWidget("WidgetSkillPattern");
			NGUITools.AddChildWithoutInstantiate(this.m_rootWidgetSkillPattern, _pattern.gameObject);
			this.m_widgetSkillPattern = _pattern;
		}
		this.m_widgetSkillPattern.SetSkillPatternForWeapon(this.m_wpSkillMaster, true);

		this.m_wpnName.text			= this.m_wpGrowthMaster.WpnName;
		this.m_description.text		= this.m_wpSkillMaster.Description;
		// BATTLE formats the remaining count through the skill master instance; other modes use
		// the static formatter.
		if(m_viewType == WidgetWeaponSkillComponent.TYPE.BATTLE) {
			this.m_skillUseCnt.text	= this.m_wpSkillMaster.LimitNumStringForBattle(this.m_wpSkillLimitNum);
		} else {
			this.m_skillUseCnt.text	= WeaponActionSkillMasterCache.LimitNumString(this.m_wpSkillLimitNum);
		}

		// クールダウンの表示切り替え
		if(m_viewType == WidgetWeaponSkillComponent.TYPE.BATTLE) {
			if(this.m_wpSkillEquip) {
				// The usable object needs a master LimitNum of 0 or uses remaining, plus charge
				// turns of 0 or less. For example, LimitNum 3 with 0 uses left shows the cooldown
				// object even at 0 turns. In BATTLE, a skill that is not equipped shows only the
				// unusable object; outside BATTLE the cooldown object always shows.
				if (this.m_wpSkillMaster.LimitNum == 0 || this.m_wpSkillLimitNum > 0)
				{
					if(this.m_wpSkillChargeTurn <= 0) {
						this.m_cooldownObj.SetActive(false);
						this.m_cooldownUsableObj.SetActive(true);
						this.m_cooldownUnUsableObj.SetActive(false);
					} else {
						this.m_cooldownObj.SetActive(true);
						this.m_cooldownUsableObj.SetActive(false);
						this.m_cooldownUnUsableObj.SetActive(false);
					}
				} else {
					this.m_cooldownObj.SetActive(true);
					this.m_cooldownUsableObj.SetActive(false);
					this.m_cooldownUnUsableObj.SetActive(false);
				}
			} else {
				this.m_cooldownUnUsableObj.SetActive(true);
				this.m_cooldownObj.SetActive(false);
				this.m_cooldownUsableObj.SetActive(false);
			}
		} else {
			this.m_cooldownObj.SetActive(true);
			this.m_cooldownUsableObj.SetActive(false);
			this.m_cooldownUnUsableObj.SetActive(false);
		}

		this.m_skillCooldownTurn.text	= this.m_wpSkillChargeTurn.ToString();
		WeaponManager.SetSkillIconTexture(this.m_wpSkillMaster, this.m_skillTypeIconImg, this.m_skillTypeIconText);
	}
	#endregion


	/// ログ表示
	[System.Diagnostics.Conditional("DEBUG_WIDGET_WEAPON_SKILL_COMPO")]
	private void _DebugLog(object message)
	{
		// Compiled in only when DEBUG_WIDGET_WEAPON_SKILL_COMPO is defined.
		Debug.Log("<color=#e6add8ff>[WpnSkillCompo] " + message + "</color>");
	}

}
