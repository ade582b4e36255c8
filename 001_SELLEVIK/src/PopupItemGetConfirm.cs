/*
 * Confirms an item gain. Initialize shows the item detail widget and stores optional exchange
 * settings; the right button closes the popup and opens PopupTrade with those settings, and the
 * left button only closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupItemGetConfirm : UIWindow{
    [SerializeField]
    GameObject m_widgetItemBox;
    GameObject m_widgetItemDetail;

    int m_exchangeType = 0;
    int m_exchangeId = 0;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        //data["ItemId"]  = ID ...必須
        //data["ItemGetNum"] = アイテムを取得した個数 　／　ない場合は非表示
        //data["popFrom"] = このポップアップが表示される場所 ...必須
        base.Initialize(data, cb);

        // The detail widget is built from the first Initialize's data only; later calls keep it,
        // and missing keys only log warnings.
        if(m_widgetItemDetail == null)
        {
            if(!data.ContainsKey("ItemId"))
            {
                Debug.LogWarning("ItemIdがセットされていません！");
            }
            if(!data.ContainsKey("ItemGetNum"))
            {
                Debug.LogWarning("ItemGetNumがセットされていません！");
            }
            m_widgetItemDetail = UIManager.LoadCommonWidget("WidgetItemListDetail", data, null).gameObject;
            NGUITools.AddChildWithoutInstantiate(m_widgetItemBox, m_widgetItemDetail.gameObject);
        }

        if(data.ContainsKey("ExType"))
        {
            // Values must be boxed ints, or the cast throws; absent keys keep the previous values.
            m_exchangeType = (int)data["ExType"];
        }
        if(data.ContainsKey("ExchangeId"))
        {
            m_exchangeId = (int)data["ExchangeId"];
        }
    }

    //右ボタン
    public void OnTapRight()
    {
        Hide();

        // Type 0 means no exchange was set, so the popup just closes.
        if(m_exchangeType == 0)
        {
            Debug.LogWarning("交換所タイプが未設定");
            return;
        }

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("Type", m_exchangeType);
        param.Add("ExchangeId",m_exchangeId);
        UIManager.ShowModal("PopupTrade",param);
    }

    //左ボタン
    public void OnTapLeft()
    {
        Hide();
    }
}
