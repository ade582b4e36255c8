/*
 * Draws one trophy row: a count, a message, an icon, an optional detail panel below the main
 * content, and a cleared marker that greys the texts once the trophy is complete. SetupUI first
 * hides the detail panels and restores the row height saved in Initialize. It then fills the row
 * from a TrophyData entry and lets the TrophyCount, TrophyMessage and TrophyIcon entries replace
 * those values. An IsTotal entry switches the row to its total layout. PlayAnimation,
 * PlaySoundEffect and GetTrophyData work on the state that SetupUI leaves behind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ListPartDivinePalaceTrophy : UICommonWidget
{
	[SerializeField] private UILabel m_trophyCount;
	[SerializeField] private UILabel m_trophyMessage;
	[SerializeField] private UITexture m_trophyIcon;
	[SerializeField] private UITexture m_trophyTexture;
	[SerializeField] private GameObject m_clearObject;
	[SerializeField] private GameObject[] m_detailObjects;
	[SerializeField] private GameObject m_mainWrap;
	[SerializeField] private GameObject m_totalWrap;
	[SerializeField] private UILabel m_totalTrophyCount;
	
	private EventCompletionMonsterTrophyItem m_trophyData;
	private int m_originalHeight;
	private GameObject m_currentDetailObject;
	/// <summary>
	/// Orange used for both texts of a total row.
	/// </summary>
	private Color32 m_totalColor = new Color32(230, 140, 0, 255);
	
	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null)
	{
		base.Initialize (data, cb);
		
		UserItemData.SetItemTexture((int)UserItemData.ITEM_ID.DIVINE_TROPHY, m_trophyTexture);
		
		UIWidget uiWidget = gameObject.GetComponent<UIWidget>();
		if (uiWidget != null) {
			// Saved once so that SetupUI can undo the height it adds for a detail panel each time
			// the row is refilled.
			m_originalHeight = uiWidget.height;
		}
		
		if (m_data != null) {
			SetupUI();
		}
	}
	
	protected override void OnUpdateData (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null)
	{
		base.OnUpdateData (data, cb);
		
		if (m_data != null) {
			SetupUI();
		}
	}
	
	private void SetupUI() {
		
		// デフォルトに戻す.
		for (int i = 0; i < m_detailObjects.Length; ++i) {
			if (m_detailObjects[i] != null) {
				m_detailObjects[i].SetActive(false);
			}
		}
		m_currentDetailObject = null;
		
		UIWidget uiWidget = gameObject.GetComponent<UIWidget>();
		if (uiWidget != null) {
			uiWidget.height = m_originalHeight;
		}
		
		
		if (m_data != null && m_data.ContainsKey("TrophyData"))
		{
			m_trophyData = (EventCompletionMonsterTrophyItem)m_data["TrophyData"];
			m_trophyCount.text = string.Format(UIManager.LocalizeKey("TRADE_LIST_ITEM_NUM"), m_trophyData.TrophyCount);
			// The trophy's sub-description from the master data is a format string that receives
			// StatusValue.
			m_trophyMessage.text = string.Format(masterDataManager.Instance.userCompletionData.GetTrophyMasterData().GetTrophySubDescription(m_trophyData.Id), m_trophyData.StatusValue);
			
			SetIcon( masterDataManager.Instance.userCompletionData.GetTrophyMasterData().GetTrophyIconId(m_trophyData.Id) , m_trophyIcon );
			
			if (m_detailObjects != null) {
				int detailInfoIndex = m_trophyData.DetailInfo;
				// DetailInfo is a 1-based index into m_detailObjects; zero, a negative value or a
				// value past the end shows no panel. For example, 2 selects m_detailObjects[1].
				if (detailInfoIndex > 0 && detailInfoIndex - 1 < m_detailObjects.Length) {
					if (m_detailObjects[detailInfoIndex - 1] != null) {
						m_currentDetailObject = m_detailObjects[detailInfoIndex - 1];
						m_currentDetailObject.SetActive(true);
						
						if (uiWidget != null) {
							UIWidget detailWidget = m_detailObjects[detailInfoIndex - 1].GetComponent<UIWidget>();
							if (detailWidget != null) {
								
								float scale = 1.0f;
								if (m_mainWrap != null) {
									scale = m_mainWrap.transform.localScale.x;
								}
								
								// The panel height is scaled by the main wrap's x scale before it
								// is added: a 40-pixel panel at scale 0.8 adds 32.
								uiWidget.height += (int)(detailWidget.height * scale);
							}
						}
						
						// On a result screen an incomplete trophy keeps its panel hidden, although
						// its height is already added. It remains m_currentDetailObject, so
						// WaitForAnimation can still show it.
						if (UIUtil.GetData<bool>(m_data, "isResult", false) == true && m_trophyData.Status != EventCompletionMonsterTrophyItem.TrophyStatus.COMPLETE) {
							m_currentDetailObject.SetActive(false);							
						}
					}
				}
			}
			
			SetClearObject();
		}
		// These entries are applied after TrophyData, so they replace its count, message and icon.
		if (m_data != null && m_data.ContainsKey("TrophyCount"))
		{
			m_trophyCount.text = (string)m_data["TrophyCount"];
		}
		if (m_data != null && m_data.ContainsKey("TrophyMessage"))
		{
			m_trophyMessage.text = (string)m_data["TrophyMessage"];
		}
		if (m_data != null && m_data.ContainsKey("TrophyIcon"))
		{
			SetIcon((int)m_data["TrophyIcon"], m_trophyIcon);
		}
		// Only the presence of the key matters, not its value. The orange set here replaces the
		// colours from SetClearObject.
		if (m_data != null && m_data.ContainsKey("IsTotal"))
		{
			// 累積のとき.

			m_trophyCount.color = m_totalColor;
			m_trophyMessage.color = m_totalColor;

			if (m_mainWrap != null && m_totalWrap != null) {
				m_mainWrap.SetActive(false);
				m_totalWrap.SetActive(true);
				if (m_data != null && m_data.ContainsKey("TrophyCount")) {
					m_totalTrophyCount.text = (string)m_data["TrophyCount"];
				}
			}
		}
		else 
		{
			if (m_mainWrap != null && m_totalWrap != null) {
				m_mainWrap.SetActive(true);
				m_totalWrap.SetActive(false);
			}
		}
	}
	
	private void SetClearObject() {
		if (m_clearObject != null) {
			// Statuses not listed here leave the marker and colours unchanged.
			switch (m_trophyData.Status) {
			case EventCompletionMonsterTrophyItem.TrophyStatus.NOT_COMPLETE:
			case EventCompletionMonsterTrophyItem.TrophyStatus.NEW:
				m_clearObject.SetActive(false);
				m_trophyCount.color = Color.white;
				m_trophyMessage.color = Color.white;
				break;
			case EventCompletionMonsterTrophyItem.TrophyStatus.COMPLETE:
				m_clearObject.SetActive(true);
				m_trophyCount.color = Color.grey;
				m_trophyMessage.color = Color.grey;
				break;
			}
		}
	}
	
	public void PlayAnimation(System.Action callback) {
		StartCoroutine(WaitForAnimation(callback));
	}
	
	private IEnumerator WaitForAnimation(System.Action callback) {
		// Plays the legacy Animation component, then polls isPlaying once per frame until the clip
		// ends.
		animation.Play();
		
		yield return new WaitForEndOfFrame();
		
		while (animation.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		
		// After the row animation, a detail panel with a UITweener is shown and its tween is
		// replayed from the start; the callback waits for the tween's duration.
		if (m_currentDetailObject != null) {
			UITweener tween = m_currentDetailObject.GetComponent<UITweener>();
			if (tween != null) {
				m_currentDetailObject.SetActive(true);
				tween.ResetToBeginning();
				tween.Play();
				yield return new WaitForSeconds(tween.duration);
			}
		}
		
		if (callback != null) {
			callback();
		}
	}
	
	public void PlaySoundEffect() {
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_MAP_MANA_HIT );
		// Reapplies the cleared marker and colours from the current status of m_trophyData.
		SetClearObject();
	}
	
	public EventCompletionMonsterTrophyItem GetTrophyData() 
	{
		return m_trophyData;
	}

	public static void SetIcon(int iconId, UITexture ut)
	{
		if(iconId <= 0)
		{
			ut.enabled = false;
			return;
		}
		
		Texture tex = null;

		// The id is padded to at least two digits: 7 gives TrophyIcon_07, and 123 gives
		// TrophyIcon_123.
		string name = "TrophyIcon_" + iconId.ToString("D2");
		tex = AssetManager.LoadGameObject("Images/GeneralIcons/GeneralIcons", name, typeof(Texture), false) as Texture;
		
		// A texture that cannot be loaded hides the icon instead of leaving the previous one
		// visible.
		if (tex != null)
		{
			ut.mainTexture = tex;
			ut.enabled = true;
		}
		else {
			ut.enabled = false;
		}
	}
}
