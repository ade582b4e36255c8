using UnityEngine;

/// <summary>
/// One row of a user profile's section (WidgetUserProfile): what is counted and how many.
/// </summary>
public class ListPartUserProfile : UICommonWidget
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_countLabel;

	public void SetLabels(string title, string count)
	{
		if (m_titleLabel != null)
		{
			m_titleLabel.text = title;
		}
		if (m_countLabel != null)
		{
			m_countLabel.text = count;
		}
	}
}
