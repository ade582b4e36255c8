/*
 * Indexes the inspector sprites by name in Awake, skipping nulls; a later sprite with the same
 * name replaces an earlier one, and unknown names return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapSpriteMap : MonoBehaviour 
{
	[SerializeField] private Sprite[] m_spriteList;
	private Dictionary<string, Sprite> m_spriteMap = new Dictionary<string, Sprite>();
	
	void Awake()
	{
		for( int i = 0; i < m_spriteList.Length; i++ )
		{
			if( m_spriteList[i] != null )
			{
				m_spriteMap[m_spriteList[i].name] = m_spriteList[i];
			}
		}
	}
	
	public Sprite GetSprite( string name )
	{
		if( m_spriteMap.ContainsKey( name ) )
		{
			return m_spriteMap[ name ];
		}
		return null;
	}
}
