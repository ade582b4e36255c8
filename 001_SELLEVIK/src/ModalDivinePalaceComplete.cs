/*
 * Shows a series-completion window. The series id picks a banner texture shared by three series,
 * plus the UV strip for this series within it. The series description from the user's completion
 * data fills in the name, and the button and sound hooks forward to EventCompletion and the sound
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalDivinePalaceComplete : UIWindow
{
	[SerializeField] UILabel	m_seriesName;		//		シリーズ名
	[SerializeField] UITexture	m_seriesBanner;		//		シリーズバナー

	int m_seriesId;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if( data.ContainsKey("SeriesId") ) {
			m_seriesId = (int)data["SeriesId"];

			// Example: series 5 gives posId 4 and index 1, so yPos becomes 1 - 1/3 - 1/3 = 1/3,
			// the middle of three stacked strips. Index 0 uses 2/3, the top strip, and index 2
			// uses 0.
			int posId = ((m_seriesId - 1) / 3) * 3 + 1;
			m_seriesBanner.mainTexture = EventCompletion.LoadSeriesTexture(posId);
			float margin = 1.0f / 3.0f;
			float yPos = margin * ((m_seriesId - 1) % 3);
			yPos = 1.0f - margin - (yPos - Mathf.Floor(yPos));
			m_seriesBanner.uvRect = new Rect(0.0f, yPos, 1.0f, margin);

			EventCompletionSeriesData seriesData = masterDataManager.Instance.userCompletionData.GetSeriesData();
			// The banner is set before these checks, so a missing series entry leaves the banner
			// shown with no name.
			if (seriesData == null) return;
			EventCompletionSeriesItem item = seriesData.GetSeriesItem(m_seriesId);
			if (item == null) return;

			m_seriesName.text = item.Description;
		}
	}

	public void OnClick_GoToDivinePalace()
	{
		EventCompletion.GoToDivinePalace();
	}

	public void PlaySoundEffect( int id )
	{
		switch(id)
		{
			case 0:
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENCOUNT_BOSS, false, false, 3);
				break;
			case 1:
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_MISSION_CLEAR, false, false, 3);
				break;
		}
	}

}
