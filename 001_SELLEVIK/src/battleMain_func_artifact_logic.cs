/*
 * Picks board cells holding value 1 at random, up to the artifact rock-reduce total, and stores
 * them for per-cell lookup; it also answers the weak-attribute check for artifacts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	// ==========================================

	/*! @brief 消えるボードが岩の場合、岩欠損防止処理設置*/
	private void setArtifactRockReduceBoardIndexList( int[] _boardFormArray )
	{
		List<int>	indexList	= new List<int>();

		indexList.Clear();
		artifactRockReduceBoardIndexList.Clear();

		// The stored list is cleared before the null check, so a null form leaves no cells
		// selected.
		if( _boardFormArray == null )	return;

		// 岩を登録
		for( int i = 0; i < _boardFormArray.Length; ++i )
		{
			if( _boardFormArray[ i ] == 1 )
			{
				indexList.Add( i );
			}
		}

		// 遺物の効果値分
		// 減らす
		{
			int	reduceNum	= getArtifactRockReduceNum();

			for( int i = 0; i < reduceNum; ++i )
			{
				if( indexList.Count <= 0 )
					break;

				// Each picked index is removed, so no cell is chosen twice: 5 such cells and a
				// total of 2 give 2 distinct cells, while a total of 8 gives all 5.
				int	tempRandom	= random( 0, indexList.Count );
				int	tempIdx	= indexList[ tempRandom ];

				indexList.RemoveAt( tempRandom );
				// 登録
				artifactRockReduceBoardIndexList.Add( tempIdx );
			}
		}
	}
	/*! @brief 遺物のジュエルピース減少数取得 */
	private int getArtifactRockReduceNum()
	{
		int	retValue	= battlePlayer.artifactData.artifactRockReduceNum;

		// In PvP, both sides' values add up.
		if( checkGameModePvp() )
		{
			retValue	+= battleEnemyPlayer.artifactData.artifactRockReduceNum;
		}

		return retValue;
	}
	/*! @brief 遺物の効果 岩を減らすチェック */
	private bool checkArtifactRockReduceBoardIndex( int _index )
	{
		if( artifactRockReduceBoardIndexList == null )
			return false;

		if( artifactRockReduceBoardIndexList.Count <= 0 )
			return false;

		return artifactRockReduceBoardIndexList.Contains( _index );
	}
	/*! @brief 遺物の効果 属性ダメージ半減 */
	private bool checkArtifactWeakAttributeResist( ref battlePlayerData _battlePlayer, int _unit, monsterMasterData.MONSTER_ATTRIBUTE _enemyAttribute )
	{
		// 遺物効果の弱点属性半減で弱点属性なら半減さスルー
		if( _battlePlayer.artifactData.artifactWeakAttributeResistPoint > 0
		&&	GameBattle2Constant.instance.checkWeakAttribute(
				_battlePlayer.unitData[ _unit ].attribute,
				_enemyAttribute ) )
		{
			// True only when the side has a positive weak-resist point and checkWeakAttribute
			// accepts the unit's attribute against _enemyAttribute.
			return true;
		}

		return false;
	}
}
