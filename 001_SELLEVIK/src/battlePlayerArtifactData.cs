/*
 * Holds the relics a player has equipped for a battle, plus per-battle counters used by combo,
 * weakness and rock-piece effects. setArtifact fills artifactList, and the other methods read the
 * relic at an index, either directly or through its Master record. checkArtifactTarget and the
 * value getters combine these checks, so a relic field of 0, or a fixed condition type, matches
 * more cases. Indexes follow artifactList order after filtering, so they can differ from positions
 * in the array passed to setArtifact.
 */
using UnityEngine;
using System.Collections.Generic;

public class battlePlayerArtifactData {

	public int artifactSameComboFirstId;		// 1ターン目で使用したコンボ遺物のID
	public bool artifactSameComboFirstInvocation;		// 1ターン目で使用したコンボ遺物が発動したか
	public int artifactSameComboFirstLv;		// 1ターン目で使用したコンボ遺物のレベル
	public bool artifactSameComboFirstJudge;	// 2ターン目以降のコンボ遺物の判定待ち

	public bool artifactAbilityWeakInvalid;		// 弱点成功無効
	public int artifactAbilityWeakResistPoint;	// 弱点属性耐性ポイント

	public int artifactWeakAttributeResistPoint;	// 弱点属性耐性ポイント

	public int artifactRockReduceNum;			// 固ピース削減数
	public List<BattleArtifactData> artifactList = new List<BattleArtifactData>();	// 装備レリックリスト			

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public battlePlayerArtifactData () 
	{
		artifactSameComboFirstId = 0;
		artifactSameComboFirstInvocation = false;
		artifactSameComboFirstLv = 0;
		artifactSameComboFirstJudge = false;

		artifactAbilityWeakInvalid = false;
		artifactAbilityWeakResistPoint = 0;

		artifactWeakAttributeResistPoint = 0;

		artifactRockReduceNum = 0;

		artifactList.Clear();
	}

	/// <summary>
	/// 装備レリック設定
	/// </summary>
	public void setArtifact(BattleArtifactData[] _battleArtifactDatas) {

		// A null array leaves the list unchanged.
		if( _battleArtifactDatas == null ) {
			return;
		}

		for( int i = 0; i < _battleArtifactDatas.Length; i++ ) {
			if( _battleArtifactDatas[i] == null || !_battleArtifactDatas[i].IsValid ) {
				continue;
			}

			// Relics are appended, so a second call keeps the relics from the first call. Null or
			// invalid entries are skipped, so input positions can shift: for [A, null, B], B ends
			// up at index 1.
			artifactList.Add( _battleArtifactDatas[i]);
		}
	}

	// 効果タイプチェック
	public bool checkArtifactType(int _index, int _type) {
		// _index must lie in 0..getArtifactCount()-1, or the List indexer throws
		// ArgumentOutOfRangeException. The same holds for every index-based method below.
		if( artifactList[_index].Master.AfType == _type) {
			return true;
		}

		return false;
	}

	// 発動条件タイプチェック
	public bool checkArtifactConditionType(int _index, int _type) {
		if( artifactList[_index].Master.ConditionType == _type) {
			return true;
		}

		return false;
	}

	// 属性チェック
	public bool checkArtifactAttribute(int _index, int _attribute) {
		if( artifactList[_index].Master.Attribute == _attribute) {
			return true;
		}

		return false;
	}
	
	// 種族チェック
	public bool checkArtifactTribe(int _index, int _tribe) {
		if( artifactList[_index].Master.Tribe == _tribe) {
			return true;
		}

		return false;
	}

	// ARENAチェック
	public bool checkArtifactArena(int _index) {
		return artifactList[_index].Master.ArenaOnly;
	}

	// レリック数取得
	public int getArtifactCount() {
		return artifactList.Count;
	}

	// レリックidを取得
	public int getArtifactId(int _index) {
		return artifactList[_index].ArtifactId;
	}

	// レリック名を取得
	public string getArtifactName(int _index) {
		return artifactList[_index].Master.Name;
	}
	
	// Lvを取得
	public int getArtifactLv(int _index) {
		return artifactList[_index].Level;
	}

	// 効果値を取得
	public int getArtifactEffectValue(int _index) {
		return artifactList[_index].LevelEffectValue;
	}

	// オプション効果値を取得
	public int getArtifactOptionValue(int _index) {
		return artifactList[_index].Master.OptionValue;
	}

	// レリックの内容を取得
	public string getArtifactSimpleDescription(int _index) {
		// The text is built by CalcArtifact from the relic's Master record and its current Level.
		return CalcArtifact.LevelEffectValueSimpleDescription( artifactList[_index].Master , artifactList[_index].Level );
	}

	// 指定の属性　又は　種族が対象かチェック
	public bool checkArtifactTarget(int _index, int _targetAttribute, int _targetTribe) {
		// Four cases are tried in order: both fields match the target, the attribute matches and
		// the relic tribe is 0, the tribe matches and the relic attribute is 0, or both relic
		// fields are 0. Example: a relic with attribute 2 and tribe 0, checked against attribute 2
		// and tribe 5, fails the first case and passes the second.
		if( checkArtifactAttribute(_index, _targetAttribute) && checkArtifactTribe(_index, _targetTribe) ) {
			return true;
		}

		if( checkArtifactAttribute(_index, _targetAttribute) && checkArtifactTribe(_index, 0) ) {
			return true;
		}

		if( checkArtifactTribe(_index, _targetTribe) && checkArtifactAttribute(_index, 0) ) {
			return true;
		}

		if( checkArtifactAttribute(_index, 0) && checkArtifactTribe(_index, 0) ) {
			return true;
		}

		return false;
	}


	// パズル強化の指定発動率 or 任意発動（すべて）　の加算値取得
	public int getAbilityPieceGuardValue(int _index, int _conditionType) {
		int value = 0;
		// Returns the effect value when the relic's condition type equals _conditionType or equals
		// 10, and 0 otherwise. Example: condition 10 with a requested type of 3 still returns the
		// value.
		if( checkArtifactConditionType(_index, _conditionType) ) {
			value = getArtifactEffectValue(_index);
		}
		else if( checkArtifactConditionType(_index, 10) ) {
			value = getArtifactEffectValue(_index);
		}

		return value;
	}

	// コアブレイカー指定発動率 or 任意発動（すべて）　の加算値取得
	public int getArtifactCoreBreakerValue(int _index, int _conditionType) {
		int value = 0;
		if( checkArtifactConditionType(_index, _conditionType) ) {
			value = getArtifactEffectValue(_index);
		}
		else if( checkArtifactConditionType(_index, 9) ) {
			value = getArtifactEffectValue(_index);
		}

		return value;
	}

	// ピースコール 任意発動
	public int getArtifactPieceCallValue(int _index, int _attribute) {
		int value = 0;
		// Only an exact attribute match counts here. A relic with attribute 0 gives 0 unless
		// _attribute is also 0.
		if( checkArtifactAttribute(_index, _attribute) ) {
			value = getArtifactEffectValue(_index);
		}

		return value;
	}


}
