/*
 * Shows one layer of a tower-style single event as a list row and starts that layer's stage when
 * tapped. Initialize pulls the event, layer, parent popup and map object out of the data
 * dictionary, then SetupUI sets the new, cleared and locked markers, the title and the banner
 * slice. The unlock animation plays only the first time a layer number above 1 is seen, tracked
 * per event attribute in saved prefs. Tapping an unlocked layer takes the parent popup's callback,
 * hides the popup and passes everything to the stage start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ListPartMirageLayer : UICommonWidget
{
    [SerializeField] private UILabel m_title = null;
    [SerializeField] private UITexture m_background = null;
    [SerializeField] private GameObject m_newObject = null;
    [SerializeField] private GameObject m_clearObject = null;
    [SerializeField] private GameObject m_lockObject = null;
    [SerializeField] private UILabel m_lockMessage = null;
    [SerializeField] private UILabel m_unlockMessage = null;
    [SerializeField] private Collider m_collider = null;
    [SerializeField] private Animation m_animation = null;

    private WorldSingleEventInfo m_eventInfo = null;
    private WorldSingleEventLayerInfo m_layerInfo = null;
    private PopupMirageLayerList m_parent = null;
    private MapObject m_mapObject = null;


    //データ登録
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );

        // 基本データの切り出し
        m_eventInfo = UIUtil.GetData<WorldSingleEventInfo>(data, "EventInfo", null);
        m_layerInfo = UIUtil.GetData<WorldSingleEventLayerInfo>(data, "LayerInfo", null);
        m_parent = UIUtil.GetData<PopupMirageLayerList>(data, "Parent", null);
        m_mapObject = UIUtil.GetData<MapObject>(data, "MapObject", null);

        // セットアップ
        SetupUI();
    }


    //初回閲覧フラグ保存
    bool IsFirstView()
    {
        // One pref per event attribute stores the last layer number seen; a different stored value
        // counts as new, is overwritten and saved at once, so a second call for the same layer
        // returns false.
        string key = UIUtil.Format("MIRAGE_UNLOCK_{0}", m_eventInfo.Attribute);
        if (ElestPrefs.GetInt(key) != m_layerInfo.LayerNumber)
        {
            ElestPrefs.SetInt(key, m_layerInfo.LayerNumber);
            ElestPrefs.Save();
            // Layer 1 is recorded but never counts as a fresh unlock: stored 0 and layer 1 gives
            // false, stored 2 and layer 3 gives true.
            if (m_layerInfo.LayerNumber > 1)
            {
                return true;
            }
        }
        return false;
    }


	//Set up UI state
	private void SetupUI( ){
		// 新規やクリアの表示を消しておく
		m_newObject.SetActive(false);
		m_clearObject.SetActive(false);
		// Start locked and untappable so an item whose data is missing, which returns just below,
		// cannot be tapped.
		m_lockObject.SetActive(true);
		m_collider.enabled = false;

		if (m_eventInfo == null || m_layerInfo == null){ //Check data is empty
			return;
		}

		// 未クリアチェック
		if (m_layerInfo.NewFlg){
			m_newObject.SetActive(true);
			if (IsFirstView() == true)
			{
				// Both texts are formatted with the previous layer number (LayerNumber - 1) and
				// the current one, before the unlock animation plays.
				m_lockMessage.text = UIUtil.Format(UIManager.LocalizeKey("MIRAGE_SELECT_RELEASE_TEXT"), m_layerInfo.LayerNumber - 1);
				if (m_unlockMessage != null)
				{
					m_unlockMessage.text = UIUtil.Format(UIManager.LocalizeTitleKey("MIRAGE_SELECT_RELEASE_TEXT"), m_layerInfo.LayerNumber);
				}
				m_animation.Play();
			}
		}else if (m_layerInfo.IsClear){
			m_clearObject.SetActive(true);
		}

		// ロック状態チェック
		bool isLock = m_layerInfo.IsLocked;
		if (!isLock){
			m_lockObject.SetActive(false);
			m_collider.enabled = true;
		}else{
			m_lockMessage.text = UIUtil.Format(UIManager.LocalizeKey("MIRAGE_SELECT_RELEASE_TEXT"), m_layerInfo.LayerNumber - 1);
		}

        // タイトル
        m_title.text = m_layerInfo.Title;

		// 背景
		int texIndex = (m_layerInfo.LayerNumber - 1) / 4 + 1;
		string txNm = "Bnr_MirageTower_" + m_eventInfo.Attribute.ToString("D3") + "_" + texIndex.ToString("D2");
		m_background.mainTexture = AssetManager.LoadGameObject("Images/EventBanners/" + txNm, txNm, typeof(Texture)) as Texture;
		// Picks this layer's quarter of the texture from the top: layer 1 gives 0 then 0.75, layer
		// 2 gives 0.25 then 0.5, layer 4 gives 0.75 then 0, and layer 5 wraps back to 0.75.
		float vpos = 0.25f*(m_layerInfo.LayerNumber-1);
		vpos = 0.75f - (vpos-Mathf.Floor(vpos));
		m_background.uvRect = new Rect(0, vpos, 1, 0.25f);
	}


	//Button Event
	public void OnClick_OpenEvent( ){

		if (m_eventInfo == null || m_layerInfo == null){ // check for empty
			return;
		}

		// ロックされていないか
		if (m_layerInfo.IsLocked)
		{
			return;
		}

		// 開処理
		Action<Dictionary<string, object>> parentCallback = null;
		if (m_parent != null)
		{
			// The callback is taken before Hide and travels in the start parameters as
			// ParentCallback; without a parent it stays null.
			parentCallback = m_parent.TakeCallback();
			m_parent.Hide();
		}
		Dictionary<string, object> p = new Dictionary<string, object>();
		p.Add("Mode", "SingleEvent");
		p.Add("EventInfo", m_eventInfo);
		p.Add("LayerInfo", m_layerInfo);
		p.Add("MapObject", m_mapObject); 
		p.Add("ParentCallback", parentCallback);
		WorldMapStaticInterface.StartLevel(m_layerInfo.WorldStageId, true, p, null);
	}

	private void SE_LOCK_RELEASE( ){
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_EVO_NEW_SKILL_UNLOCK );
	}
}
