/*
 * Shows one reward row: its title, message, required trophy count, a drop-item widget and an
 * optional next-reward banner with a monster icon. Every value is read from the m_data dictionary
 * through the read-only properties, so new data is enough to redraw the row. Initialize sets the
 * trophy picture, while OnUpdateData rebuilds the rest through SetupUI. The drop-item widget and
 * its argument dictionary are created on the first SetupUI call and reused after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartDivinePalaceReward : UICommonWidget
{
	[SerializeField] private UILabel m_trophyCount;
	[SerializeField] private UILabel m_trophyCountUnit;
	[SerializeField] private UILabel m_rewardTitle;
	[SerializeField] private UILabel m_rewardMessage;
	[SerializeField] private UITexture m_trophyTexture;
	[SerializeField] private Transform m_itemLocator;
	[SerializeField] private GameObject m_clearWrap;
	[SerializeField] private GameObject m_nextRewardBanner;
	[SerializeField] private UITexture m_nextRewardIcon;
	
	private DropItemObject m_dropItem;
	private Dictionary<string, object> m_itemArgs;
	
	private IRewardItem m_rewardItem {
		get {
			return UIUtil.GetData<IRewardItem>(m_data, "RewardItem", null);
		}
	}
	
	private string RequiredTrophies {
		get {
			return UIUtil.GetData<string>(m_data, "RequiredTrophies", null);
		}
	}
	
	private DropItem Item {
		get {
			return UIUtil.GetData<DropItem>(m_data, "DropItem", null);
		}
	}
	
	private Texture TrophyTexture {
		get {
			return UIUtil.GetData<Texture>(m_data, "TrophyTexture", null);
		}
	}
	
	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		
		SetupTrophyTexture();
	}
	
	private void SetupTrophyTexture() {
		if (m_trophyTexture == null) {
			return;
		}
		
		// A TrophyTexture entry replaces the default divine trophy item picture.
		if (TrophyTexture == null) {
			UserItemData.SetItemTexture( (int)UserItemData.ITEM_ID.DIVINE_TROPHY, m_trophyTexture );
		}
		else {
			m_trophyTexture.mainTexture = TrophyTexture;
		}
	}
	
	protected override void OnUpdateData (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData (data, cb);
		
		SetupUI();
	}
	
	private void SetupUI() {
		// Without a RewardItem entry nothing in the row is touched, so the previous contents stay
		// on screen.
		if (m_rewardItem == null) {
			return;
		}
		
		if (m_rewardItem.Status == EventCompletionRewardData.RewardStatus.RECEIVED) {
			m_clearWrap.SetActive(true);
		}
		else {
			m_clearWrap.SetActive(false);
		}
		UIUtil.SetText(m_rewardTitle, m_rewardItem.Title);
		UIUtil.SetText(m_rewardMessage, m_rewardItem.Message);
		
		PopupDivinePalaceReward.RewardType rewardType = m_RewardType;
		// ArenaMission shows the required count in the label that carries a unit; every other type
		// uses the plain count label.
		if (rewardType == PopupDivinePalaceReward.RewardType.ArenaMission) {
			
			UIUtil.SetActive(m_trophyCount, false);
			UIUtil.SetActive(m_trophyCountUnit, true);	
			UIUtil.SetText(m_trophyCountUnit, RequiredTrophies);
		}else {
			
			UIUtil.SetActive(m_trophyCount, true);
			UIUtil.SetActive(m_trophyCountUnit, false);	
			UIUtil.SetText(m_trophyCount, RequiredTrophies);
		}
		
		// The two flags are added only once; DropItem is overwritten on each call so the reused
		// dictionary always carries the current item.
		if (m_itemArgs == null) {
			m_itemArgs = new Dictionary<string, object>();
			m_itemArgs.Add("IsUseText", true);
			m_itemArgs.Add("IsMonsterInfoRebirthTab", true);
		}
		m_itemArgs["DropItem"] = Item;
		
		// The widget is loaded under m_itemLocator on the first call only; later calls push the
		// new arguments into it with UpdateData.
		if (m_dropItem == null) {
			UIBase item = UIManager.LoadCommonWidget("DropItemObject", m_itemArgs, m_itemLocator, true);
			m_dropItem = item.transform.GetComponent<DropItemObject>();
			
			m_dropItem.setTouchenabled(true);
		}
		else {
			m_dropItem.UpdateData(m_itemArgs);
		}
		
		// Hidden first so that it stays off unless a case below turns it on for an IsNext row.
		m_nextRewardBanner.SetActive(false);
		
		switch (m_RewardType) {
		case PopupDivinePalaceReward.RewardType.DivinePalace:
			{
				// When present, IsNext must hold a bool. The icon is loaded only while the texture
				// is still empty, so a reused row keeps its first main-monster icon.
				if (m_data != null && m_data.ContainsKey("IsNext") == true && (bool)m_data["IsNext"] == true) {
					m_nextRewardBanner.SetActive(true);
					
					if (m_nextRewardIcon.mainTexture == null) {
						MonsterManager.SetMonsterIconTexture(masterDataManager.Instance.userCompletionData.GetEventProfile().MainMonsterId, m_nextRewardIcon);
					}
				}
			}
			break;
		case PopupDivinePalaceReward.RewardType.ArenaMission:
		case PopupDivinePalaceReward.RewardType.ChampionshipCalendar:
			{
				if (m_data != null && m_data.ContainsKey("IsNext") == true && (bool)m_data["IsNext"] == true) {
					// A leader id of zero or less leaves the banner hidden.
					if (masterDataManager.Instance.userDataInfo.LeaderMonsterId > 0) {
						MonsterManager.SetMonsterIconTexture(masterDataManager.Instance.userDataInfo.LeaderMonsterId, m_nextRewardIcon);
						m_nextRewardBanner.SetActive(true);
					}
				}
			}
			break;
		default :
			break;
		}
		
	}
	
	private PopupDivinePalaceReward.RewardType m_RewardType {
		get {
			// A missing RewardType entry counts as DivinePalace.
			return UIUtil.GetData<PopupDivinePalaceReward.RewardType>(m_data, "RewardType", PopupDivinePalaceReward.RewardType.DivinePalace);
		}
	}
}
