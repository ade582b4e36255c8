using UnityEngine;

/// <summary>
/// One column (entry) of a drum-roll row (DRVRow): a widget the row fills through UpdateData.
/// A click on it calls OnTap.
/// </summary>
public class DRVColumn : UIBase
{
	public virtual void OnTap()
	{
	}

	void OnClick()
	{
		OnTap();
	}
}
