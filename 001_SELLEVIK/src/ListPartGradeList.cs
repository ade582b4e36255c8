using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the grade list (PopupGradeList): the grade category data["Category"] (1 up) and its
/// three frames, each with its icon and name, grayed while out of the user's reach. Tapping a frame
/// opens its details through the list (data["ParentList"]).
/// </summary>
public class ListPartGradeList : UICommonWidget
{
	private const int FRAMES_PER_ROW = 3;

	[SerializeField] private UISprite m_categorySprite;
	[SerializeField] private UISprite[] m_frameIcons = new UISprite[FRAMES_PER_ROW];
	[SerializeField] private UILabel[] m_frameNames = new UILabel[FRAMES_PER_ROW];

	private PopupGradeList m_parentList;
	private int[] m_frameIds = new int[FRAMES_PER_ROW];

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		int category = UIUtil.GetData<int>(data, "Category", 1);
		m_parentList = UIUtil.GetData<PopupGradeList>(data, "ParentList", null);

		FrameTable.FrameData[] frames = MasterDataAssets.GetAllFrames();
		int userFrameId = masterDataManager.Instance.userDataInfo.FrameId;
		for (int i = 0; i < FRAMES_PER_ROW; i++)
		{
			int index = (category - 1) * FRAMES_PER_ROW + i;
			FrameTable.FrameData frame = (frames != null && index < frames.Length) ? frames[index] : null;
			m_frameIds[i] = (frame != null) ? frame.FrameId : 0;
			UISprite icon = (i < m_frameIcons.Length) ? m_frameIcons[i] : null;
			UILabel name = (i < m_frameNames.Length) ? m_frameNames[i] : null;
			UIUtil.SetActive(icon, frame != null);
			UIUtil.SetActive(name, frame != null);
			if (frame == null)
			{
				continue;
			}
			if (i == 0 && m_categorySprite != null)
			{
				m_categorySprite.spriteName = UserFrame.GetFrameCategoryImage(frame.FrameId);
			}
			if (icon != null)
			{
				icon.spriteName = UserFrame.GetFrameIconImage(frame.FrameIconId);
				// Frames more than one past the user's own can't be opened yet.
				icon.color = (frame.FrameId > userFrameId + 1) ? Color.gray : Color.white;
			}
			if (name != null)
			{
				name.text = frame.FrameName;
			}
		}
	}

	public void OnTapFrame0()
	{
		this.OpenFrame(0);
	}

	public void OnTapFrame1()
	{
		this.OpenFrame(1);
	}

	public void OnTapFrame2()
	{
		this.OpenFrame(2);
	}

	private void OpenFrame(int slot)
	{
		if (m_parentList != null && m_frameIds[slot] > 0)
		{
			m_parentList.OpenFrameDetails(m_frameIds[slot]);
		}
	}
}
