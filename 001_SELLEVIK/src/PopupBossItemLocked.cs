/*
 * Tells the player a boss is locked behind a key item, showing how many are needed, the item's
 * name and a message built from that name. Initialize forces the world map into its controlled
 * state and OnFinal releases it. A coroutine sets the icons one frame later. The main button pans
 * the camera to the Divine Palace action's object before hiding.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PopupBossItemLocked : UIWindow
{
    [SerializeField]
    private GameObject m_widgetBox;

    [SerializeField]
    private UITexture m_troPhyIcon;

    [SerializeField]
    private UILabel m_itemNum;

    [SerializeField]
    private UILabel m_itemName;

    [SerializeField]
    private UILabel m_message;

	private WorldMap m_map;
	private int m_keyItemId;
	private int m_torophyId;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

		UIBridgeCode.PlayDefaultOpenModalSound();

		// The child named wrap must carry a UIPanel.
		SetPanelDepthByParent( this.gameObject.transform.FindChild("wrap").GetComponent<UIPanel>(), 1 );

        m_map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        if (m_map != null)
        {
            m_map.ForceMapControl(true);
        }

		ItemTable.ItemData itemData = null;
		m_torophyId = EventCompletion.GetTrophyId();
		int needNum = 0;

		if (data != null)
		{
            // When data is not null, it must hold EventInfo, which gives the key item id and the
            // needed count.
            WorldEventInfo eventInfo = (WorldEventInfo)data["EventInfo"];
			m_keyItemId = eventInfo.KeyItemId;
			itemData = MasterDataAssets.GetItemData(m_keyItemId);

			needNum = eventInfo.ExchangeNum;
		}

		// A needed count of 0 keeps the prefab's label text.
		if (m_itemNum != null && needNum > 0)
		{
			m_itemNum.text = needNum.ToString("n0");
		}

		if (m_itemName != null && itemData != null)
		{
			m_itemName.text = itemData.Description;
		}

		if (m_message != null && itemData != null)
		{
			string template = UIManager.LocalizeKey("BOSS_LOCKED_DESCRIPTION", string.Empty);
			m_message.text = string.Format(template, itemData.Name);
		}

		StartCoroutine(LoadTexture());
    }

	private IEnumerator LoadTexture()
	{
		// Waits until the end of the frame before setting the trophy texture and adding the item
		// widget. An id of 0 or less skips its step.
		yield return new WaitForEndOfFrame();

		if (m_troPhyIcon != null && m_torophyId > 0)
		{
			AssetManager.SetItemTexture(m_torophyId, m_troPhyIcon);
		}

		if (m_widgetBox != null && m_keyItemId > 0)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			DropItem dropItem = new DropItem(DropItem.DROPTYPE.ITEM, m_keyItemId, string.Empty, DropItem.ITEM_STATE.NONE, 0);
			param.Add("DropItem", dropItem);
			param.Add("IsUseText", false);
			var itemObj = UIManager.LoadCommonWidget("DropItemObject", param).gameObject;
			NGUITools.AddChildWithoutInstantiate( m_widgetBox, itemObj.gameObject );
		}
	}

	public void OnTapWin()
	{
	}

    public void OnTapButton()
    {
		WorldMapAction action = WorldMapDataManager.Instance.GetActionByTag("Action:DivinePalace");

		int path = action.RequiredPath;
		int progress = action.RequiredProgress;

        // The camera moves to the object at the action's required path and progress, zoomed to 1.5
        // times the default zoom percent. Hide runs straight away, without waiting for the move to
        // finish.
        MapObject mapObj = m_map.GetPathByNumber(path).GetObjectAt(progress);
        if (mapObj != null)
        {
            m_map.MoveCameraToObject(mapObj, (m_map.DefaultZoomToPercent() * 1.5f), () =>
            {
            }, 1.0f);
        }

        Hide();
	}

    public override void OnFinal()
    {
        base.OnFinal();

        if (m_map != null)
        {
            m_map.ForceMapControl(false);
        }
    }

    /// <summary>
    /// Hides without moving the camera.
    /// </summary>
    public void OnTapClose()
    {
        base.Hide();
    }
}
