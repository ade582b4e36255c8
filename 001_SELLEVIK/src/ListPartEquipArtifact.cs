/*
 * Shows one ability card slot of a deck in one of three states: locked, with the rank that opens
 * it; empty, with a prompt; or filled, with the card's rarity, name, level, effect text and icon.
 * Initialize reads the slot from m_data, and UpdateData sets the lock, card and level directly.
 * Both end in SetUpData, which redraws everything from the fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartEquipArtifact : UICommonWidget
{
	[SerializeField] private UILabel rare_label=null;
	[SerializeField] private UILabel name_label=null;
	[SerializeField] private UILabel description_label=null;
	[SerializeField] private UITexture af_texture=null;
	[SerializeField] private GameObject lock_obj=null;
	[SerializeField] private GameObject info_obj=null;
	[SerializeField] private UILabel level_label=null;
	[SerializeField] private UILabel empty_label=null;
	
	private int m_slotIdx=0;
	private bool m_lock=false;
	private int m_artifactId;
	private int m_level;
	private bool m_isMyDeck;
	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		m_lock = false;
		m_artifactId = 0;
		m_level = 0;
		base.Initialize (data, cb);
		m_slotIdx = UIUtil.GetData<int>(this.m_data, "slotIdx", 0);
		// A missing lock entry treats the slot as locked.
		m_lock = UIUtil.GetData<bool>(this.m_data, "lock", true);
		m_artifactId = UIUtil.GetData<int>(this.m_data, "artifact_id", 0);
		m_level = UIUtil.GetData<int>(this.m_data, "level", 0);
		m_isMyDeck = UIUtil.GetData<bool>(this.m_data, "isMyDeck", false);
		
		SetUpData();
	}
	
	private void SetUpData(){
		if(m_lock){
			af_texture.gameObject.SetActive(false);
			lock_obj.SetActive(true);
			info_obj.SetActive(false);
			// The rank that unlocks this slot index fills the localized format string.
			int rank = ArtifactManager.Instance.GetSlotOpenUserRank(m_slotIdx);
			empty_label.gameObject.SetActive(true);
			empty_label.text = UIUtil.Format(UIManager.LocalizeKey("ARTIFACT_ICON_SLOT_OPEN_TEXT_LONG", "ランク{0}で解放"), rank);
		}else{
			lock_obj.SetActive(false);
			// An artifact id of 0 means the unlocked slot is empty; the message differs for the
			// player's own deck.
			if(m_artifactId == 0){
				af_texture.gameObject.SetActive(false);
				info_obj.SetActive(false);
				empty_label.gameObject.SetActive(true);
				if(m_isMyDeck){
					empty_label.text = UIManager.LocalizeKey("ARTIFACT_MY_DECK_SLOT_EMPTY", "アビリティカードをセットしよう！");
				}else{
					empty_label.text = UIManager.LocalizeKey("ARTIFACT_DECK_SLOT_EMPTY", "アビリティカードがセットされていません");
				}
			}else{
				af_texture.gameObject.SetActive(true);
				info_obj.SetActive(true);
				empty_label.gameObject.SetActive(false);
				ArtifactMasterCache masterData = ArtifactManager.Instance.GetArtifactMaster(m_artifactId);
				level_label.text = string.Format(UIManager.LocalizeKey("ARTIFACT_EQUIP_LEVEL_TEXT"), m_level);
				rare_label.text = masterData.Rarity.ToString();
				name_label.text = masterData.Name;
				// The effect text depends on the level, so a level change through UpdateData
				// rewrites it as well.
				description_label.text = CalcArtifact.LevelEffectValueDescription(masterData.AfId, m_level);
				AssetManager.SetArtifactIconTexture(masterData.AfId, af_texture);
			}
		}
	}
	
	/// <summary>
	/// The slot index and the own-deck flag keep the values read in Initialize.
	/// </summary>
	public void UpdateData(bool _lock, int _afId, int _level){
		m_lock = _lock;
		m_artifactId = _afId;
		m_level = _level;
		
		SetUpData();
	}
}
