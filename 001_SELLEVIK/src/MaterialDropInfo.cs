using System.Collections.Generic;

/// <summary>
/// The items of the drop list that can still be got by exchange (PIECE_DROPINFO rewards), by item
/// id; an item leaves the list once it has been exchanged.
/// </summary>
public class MaterialDropInfo
{
	private List<int> m_itemIds = new List<int>();

	public void RemoveDropInfoItem(int itemId)
	{
		m_itemIds.RemoveAll(id => id == itemId);
	}
}
