/*
 * Shows one mission prize in a challenge detail row. It reads a MissionPrizeData from the
 * "PrizeData" entry, hides every sub-widget root, then turns on at most one and initializes its
 * widget with a small dictionary built from the prize. The prizeCategory picks the root. Currency,
 * item and chunk categories use the "other" widget. Monsters use the monster widget, and evolve
 * materials use the plain or the selection icon depending on selectData. Evolve chunks use the
 * piece widget and INHERITANCE_SOUL uses the ability widget. An optional PopupMissionChallenge or
 * WidgetMissionChallengeCollect from the input is passed on to the monster, ITEM and selectable
 * evolve-material widgets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WidgetMissionDetailChallenge : UICommonWidget
{
	[SerializeField] private GameObject m_monsterObject;
	[SerializeField] private WidgetMissionDetailMonster m_widgetMonster;
	[SerializeField] private GameObject m_monsterPieceObject;
	[SerializeField] private WidgetMissionDetailMonsterPiece m_widgetMonsterPiece;
	[SerializeField] private GameObject m_evolveIconObject;
	[SerializeField] private GameObject m_evolveIconSelectionObject;
	[SerializeField] private WidgetMissionDetailEvolveIcon m_widgetEvolveIcon;
	[SerializeField] private WidgetMissionDetailEvolveIcon m_widgetEvolveSelectionIcon;
	[SerializeField] private GameObject m_otherObject;
	[SerializeField] private WidgetMissionDetailOther m_widgetOther;
	[SerializeField] private GameObject m_abilityObject;
	[SerializeField] private WidgetMissionDetailAbility m_widgetAbility;

	/// <summary>
	/// Host references that are forwarded to child widgets which need them; when both are set, the
	/// popup takes precedence in every branch below.
	/// </summary>
	private PopupMissionChallenge m_challengeWindow = null;
	private WidgetMissionChallengeCollect m_challengeWidget = null;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// "PrizeData" must be present and hold a MissionPrizeData: a missing key throws
		// KeyNotFoundException and a value of another type throws InvalidCastException.
		MissionPrizeData md = (MissionPrizeData)data[ "PrizeData" ];

		// The is-check guards the as-cast, so a value of another type or null leaves the field
		// null instead of throwing. The else branches reset the field so a reused widget does not
		// keep a host from an earlier call.
		if (data.ContainsKey("PopupMissionChallenge") && data["PopupMissionChallenge"] is PopupMissionChallenge){
			m_challengeWindow = data["PopupMissionChallenge"] as PopupMissionChallenge;
		}
		else{
				m_challengeWindow = null;
		}
		if (data.ContainsKey("WidgetMissionChallengeCollect") && data["WidgetMissionChallengeCollect"] is WidgetMissionChallengeCollect ){
			m_challengeWidget = data["WidgetMissionChallengeCollect"] as WidgetMissionChallengeCollect;
		}
		else{
			m_challengeWidget = null;
		}


		//対象のみ表示
		m_monsterObject.SetActive(false);
		m_monsterPieceObject.SetActive(false);
		m_evolveIconObject.SetActive(false);
		m_otherObject.SetActive(false);
		m_evolveIconSelectionObject.SetActive(false);
		m_abilityObject.SetActive(false);
		
		//その他
		if (md.prizeCategory == ( int )omukaebiDropTable.DropType.SOULGEM) {	//DropType.SOULGEM	ネオストーン
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			// Currency prizes give the other widget only Type and Num; callbacks passed to child
			// widgets are always null here.
			m_widgetOther.Initialize(p, null);
		}else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.GOLD) {	//DropType.COIN	ゴールド
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			m_widgetOther.Initialize(p, null);
		}else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.ENERGY) {	//DropType.MP	MP
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			// ENERGY passes Type alone, so the other widget gets no amount for it.
			m_widgetOther.Initialize(p, null);
		}
		//モンスター
		else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.MONSTER)
		{
			m_monsterObject.SetActive( true );
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add( "MonsterId", md.prizeValue );
			// Because of the else-if, only one host reference is forwarded: the popup if set,
			// otherwise the collect widget.
			if( m_challengeWindow != null ){
				p.Add("PopupMissionChallenge" , m_challengeWindow );
			}
			else if(m_challengeWidget != null){
				p.Add("WidgetMissionChallengeCollect", m_challengeWidget);
			}
			m_widgetMonster.Initialize( p, null );
			// SetMonsterData runs after Initialize with the same prizeValue already passed as
			// "MonsterId".
			m_widgetMonster.SetMonsterData( md.prizeValue );
		}
		else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.EVENT_COIN) {	//DropType.EVENT_COIN	イベントコイン
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			// EVENT_COIN, ITEM, MATERIAL_CHUNK, SOUL_CHUNK and SOUL_BERRY all add prizeValue under
			// "Value" besides Type and Num.
			p.Add("Value", md.prizeValue);
			m_widgetOther.Initialize(p, null);

		} 
		else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.ITEM) {	//DropType.ITEM	ナカマスキル上昇素材
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			p.Add("Value", md.prizeValue);
			// ITEM is the only category routed to the other widget that also receives the host
			// reference.
			if( m_challengeWindow != null ){
				p.Add("PopupMissionChallenge" , m_challengeWindow );
			}
			else if(m_challengeWidget != null){
				p.Add("WidgetMissionChallengeCollect", m_challengeWidget);
			}
			m_widgetOther.Initialize(p, null);
		}else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.MATERIAL_CHUNK) {	//DropType.MATERIAL_CHUNK	進化素材合成用欠片
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			p.Add("Value", md.prizeValue);
			m_widgetOther.Initialize(p, null);
		}else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.SOUL_CHUNK) {	//DropType.SOUL_CHUNK	継承ボーナス変更用欠片
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			p.Add("Value", md.prizeValue);
			m_widgetOther.Initialize(p, null);
		}else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.SOUL_BERRY) {	//DropType.SOUL_BERRY	継承ボーナス変更果実
			m_otherObject.SetActive (true);
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("Type", md.prizeCategory);
			p.Add("Num", md.prizeNum);
			p.Add("Value", md.prizeValue);
			m_widgetOther.Initialize(p, null);
		}
		//進化素材
		else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.EVOLVE_ICON)
		{  //DropType.EVOLVE_ICON	進化素材
			// A null selectData shows a fixed material icon. Otherwise the selection icon is used,
			// and only it receives SelectData and the host reference.
			if(md.selectData == null){
				m_evolveIconObject.SetActive( true );
				Dictionary<string, object> p = new Dictionary<string, object>();
				p.Add("MaterialId", md.prizeValue );
				
				m_widgetEvolveIcon.Initialize(p , null);
			}else{
				m_evolveIconSelectionObject.SetActive( true );
				Dictionary<string, object> p = new Dictionary<string, object>();
				p.Add("MaterialId", md.prizeValue );
				p.Add( "SelectData" , md.selectData );
				
				if( m_challengeWindow != null ){
					p.Add("PopupMissionChallenge" , m_challengeWindow );
				}
				else if(m_challengeWidget != null){
					p.Add("WidgetMissionChallengeCollect", m_challengeWidget);
				}
				m_widgetEvolveSelectionIcon.Initialize(p , null);
			}
		}
		//進化素材欠片
		else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.EVOLVE_CHUNK) {	//DropType.EVOLVE_CHUNK	進化素材欠片
			m_monsterPieceObject.SetActive( true );
			Dictionary<string, object> p = new Dictionary<string, object>();
			// The evolve chunk id is taken from prizeValue and sent as "ChunkId".
			p.Add("ChunkId", md.prizeValue );
			m_widgetMonsterPiece.Initialize(p , null);
		}
		//ナカマスキル上昇素材
		else if (md.prizeCategory == ( int )omukaebiDropTable.DropType.INHERITANCE_SOUL) {	//DropType.INHERITANCE_SOUL	ナカマスキル上昇素材
			m_abilityObject.SetActive( true );
			Dictionary<string, object> p = new Dictionary<string, object>();
			// Unlike the other branches, INHERITANCE_SOUL reads prizeExtraValue, not prizeValue,
			// as the MonsterId for the ability widget.
			p.Add("MonsterId", md.prizeExtraValue );
			m_widgetAbility.Initialize(p , null);
		}
		
	}

	/// <summary>
	/// Needs a AlviVoTween on the same GameObject; without it the first line throws. Sets up an
	/// ease-out move along local X.
	/// </summary>
	private void Awake()
	{
		AlviVoTween tween = this.gameObject.GetComponent<AlviVoTween>();
		tween.Ease = new CpEaseCubicOut();
		AlviVoTweenMoveXTo move = new AlviVoTweenMoveXTo();
		// IsLocal makes the X movement apply in local coordinates; no target value is set here.
		move.IsLocal = true;
		tween.Tween = move;
	}

}
