/*
 * Fills a balloon's monster icon slots and its two labels. Icon IDs are applied by position, and
 * any IDs beyond the number of slots are ignored.
 */
using UnityEngine;

public class ArenaHintBalloon : MonoBehaviour {

	[SerializeField] private UITexture[] m_MonsterIcons;
	[SerializeField] private UILabel m_LabelTop;
	[SerializeField] private UILabel m_LabelBottom;

	public void SetMonsterIcons( int[] _iconIDArray )
	{
		if( _iconIDArray == null )
		{
			return;
		}

		// MST-112 m_MonsterIconsのindexを超えるので条件を追加
		for( int i = 0; i < m_MonsterIcons.Length; i++ )
		{
			// Slots past the end of the ID array are left untouched, so they keep whatever texture
			// they already had.
			if( i < _iconIDArray.Length )
			{
				MonsterManager.SetMonsterIconTexture( _iconIDArray[ i ], m_MonsterIcons[ i ] );
			}
		}
	}

	public void SetLabels( string _top, string _bottom )
	{
		m_LabelTop.text		= _top;
		m_LabelBottom.text	= _bottom;
	}
}
