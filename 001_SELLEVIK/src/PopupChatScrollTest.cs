/*
 * Test window for a chat list of varying row sizes. Initialize wires UIDynamicWrap to create
 * ListPartChatText widgets and to fill them from m_paramList. AddText pushes a random message to
 * the front of that list and reports the new size to the wrap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupChatScrollTest : UIWindow
{
    [SerializeField] private UIPanel   m_scrollPanel;
    [SerializeField] private UIPanel   m_scrollBarPanel;
	[SerializeField] private UIDynamicWrap m_wrapContent;
    [SerializeField] private UILabel   m_titleText;
    private List<Dictionary<string, object>> m_paramList = new List<Dictionary<string,object>>();
    //------------------------------------------------------------------------------------------------
    // Hierarchy
    //------------------------------------------------------------------------------------------------
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetPanelDepthByParent(m_scrollPanel, 1);
        SetPanelDepthByParent(m_scrollBarPanel, 2);

        m_wrapContent.onInitializeItem = UpdateSeriesListPart;
        m_wrapContent.CreateChild = CreateListPart;
		m_wrapContent.InitialSetup();
    }

	public UIDynamicListPart CreateListPart()
	{
		GameObject newPart = UIManager.LoadCommonWidget("ListPartChatText", null, m_wrapContent.transform).gameObject;
		return newPart.GetComponent<UIDynamicListPart>();
	}

	public void UpdateSeriesListPart(UIDynamicListPart wrap)
    {
		if (wrap == null)
		{
			return ;
		}
		// CurrentIndex is used as it is, with no sign flip. Indices outside the list leave the
		// part untouched.
		int realIndex = wrap.CurrentIndex;
		if (realIndex >= 0 && realIndex < m_paramList.Count)
        {
			Dictionary<string, object> param = m_paramList[realIndex];
			wrap.UpdateData(param);
        }
    }

	public void AddText()
	{
		int monsterId = UnityEngine.Random.Range(1, 500);
		int lineCnt = UnityEngine.Random.Range(1, 10);
		string strText = string.Empty;
		// Builds lineCnt lines, each repeating the current item count psize times. For example, 3
		// existing items, with lineCnt 2 and psize 4 then 5, give 3333, a line break, then 33333.
		for (int k = 0; k < lineCnt; k++)
		{
			int psize = UnityEngine.Random.Range(4, 15);
			if (k > 0)
			{
				strText += "\n";
			}
			while (psize-- > 0)
			{
				strText += m_paramList.Count.ToString();
			}
		}
		Dictionary<string, object> param = new Dictionary<string, object>()
		{
			{"text", strText},
			{"monsterId", monsterId},
		};
		// Inserting at 0 makes the newest message row 0. The wrap is then told the new count, with
		// false as the second argument.
		m_paramList.Insert(0, param);
		m_wrapContent.UpdateDataSize(m_paramList.Count, false);
	}
}
