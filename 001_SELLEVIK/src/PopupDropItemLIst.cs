/*
 * Shows a popup listing drop items grouped by type. Initialize reads the item list and an optional
 * stage id from the data. A coroutine then waits until the base window reports its depth set, and
 * builds one ListPartDropItem part per item type inside the table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupDropItemLIst : UIWindow
{
    [SerializeField]
    UIScrollView ScrollView;
    [SerializeField]
    UIPanel ScrollPanel;
    [SerializeField]
    UITable TableView;
    [SerializeField]
    GameObject ListItem;
	[SerializeField]
	GameObject m_scrollbar;

    List<DropItem> dropItemList = new List<DropItem>();
    /// <summary>
    /// -1 means no stage; parts receive the id only when it is positive.
    /// </summary>
    int m_stageId = -1;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetPanelDepthByParent(ScrollPanel, 1);
		UIPanel panel = m_scrollbar.transform.GetComponent<UIPanel>();
		if (panel != null) {
			SetPanelDepthByParent(panel, 1);
		}
        if (data.ContainsKey("DropItemList"))
        {
            // A direct cast, so the entry must be a List<DropItem>.
            dropItemList = (List<DropItem>)data["DropItemList"];
        }
        m_stageId = UIUtil.GetData<int>(data, "stageId", -1);

        StartCoroutine(_DelayLoad());
    }

    IEnumerator _DelayLoad()
    {
        // Checks at each frame end until the base class sets m_isDepthSet, so the parts built
        // afterwards read ScrollPanel's final depth.
        while (!m_isDepthSet)
        {
            yield return new WaitForEndOfFrame();
        }

        LoadListItem();
    }

    private void LoadListItem()
    {

        // ドロップアイテムを種類ごとに分ける
        var backList = new Dictionary<DropItem.DROPTYPE, List<DropItem>>();

        if (dropItemList.Count > 0)
        {
            for (var h = 0; h < dropItemList.Count; h++)
            {
                var item = dropItemList[h];
                if (backList.ContainsKey(item.Type))
                {
                    backList[item.Type].Add(item);
                }
                else
                {
                    var list = new List<DropItem>();
                    list.Add(item);
                    backList.Add(item.Type, list);
                }
            }
        }

        var isMulti = UIUtil.GetData<bool>(m_data, "IsMulti", false);

        foreach (var pair in backList)
        {
            var data = new Dictionary<string, object>();   // ListPartのデータ

            var type = pair.Key;
            var list = pair.Value;

            if (list == null || list.Count == 0)
            {
                continue;
            }

            data.Clear();
            data.Add("Type", type);
            data.Add("Items", list);
            data.Add("Parent", this);
            data.Add("ScrollView", ScrollView);
            // Parts get a depth one above the scroll panel.
            data.Add("Depth", ScrollPanel.depth + 1);
            data.Add("IsMulti", isMulti);
            if (m_stageId > 0)
            {
                data.Add("stageId", m_stageId);
            }

            var listObj = UIManager.LoadCommonWidget("UIPrefabs/ListPartDropItem", data).gameObject;

            // The part is placed under the table, which Reposition then lays out before the scroll
            // view is reset to its start.
            NGUITools.AddChildWithoutInstantiate(TableView.gameObject, listObj);
        }

        TableView.Reposition();
        ScrollView.ResetPosition();
    }
}
