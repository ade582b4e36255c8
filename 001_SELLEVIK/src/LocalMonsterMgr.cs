/*
 * Keeps the local monster list, the normal and endless party lists, a default party number and two
 * colosseum league parties, and mirrors them into masterDataManager.Instance.userMonster. SaveData
 * and LoadData move the monster, party and endless lists through PlayerPrefs as separator-joined
 * strings, with each element count stored under its own key. Construct fills the lists with fixed
 * data; it must create monsters before parties, because the first party of each kind takes the ids
 * of the first five monsters. The ...ForUserMaster methods change local state and then push either
 * that state or the changed entry into the master data manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// らぶスタのモンスター制御.
/// </summary>
public class LocalMonsterMgr
{
	public const string KEY_MONSTER_DATA_SIZE = "ld_MonsterDataSize";
	public const string KEY_MONSTER_DATA_ARRAY = "ld_MonsterDataArray";
	public const string KEY_MONSTER_PARTY_DATA_SIZE = "ld_MonsterPartyDataSize";
	public const string KEY_MONSTER_PARTY_DATA_ARRAY = "ld_MonsterPartyDataArray";
	public const string KEY_MONSTER_PARTY_DEFAULT_NO = "ld_MonsterPartyDefaultNo";
	public const string KEY_MONSTER_ENDLESS_PARTY_DATA_SIZE = "ld_MonsterEndlessPartyDataSize";
	public const string KEY_MONSTER_ENDLESS_PARTY_DATA_ARRAY = "ld_MonsterEndlessPartyDataArray";
	public const string KEY_MONSTER_ENDLESS_PARTY_DEFAULT_NO = "ld_MonsterEndlessPartyDefaultNo";
	
	/// <summary>
	/// Order matters here: GetMonsterAt and the party setup read entries by position, not by id.
	/// </summary>
	private List<LocalMonsterData> m_oListMonster;
	private List<LocalMonsterPartyData> m_oListParty;
	/// <summary>
	/// Saved and restored with the party lists, and copied to the master manager's
	/// monsterPartyDefaultNo.
	/// </summary>
	private int m_nPartyDefaultNo;
	
	private List<LocalMonsterPartyData> m_oListEndlessParty;
	
	/// <summary>
	/// Both colosseum parties start with number 1 and five zero slots. SaveData and LoadData do not
	/// touch them, so their contents live only in memory and in the master manager.
	/// </summary>
	private LocalMonsterPartyData m_oColosseumLeagueAttackParty;
	private LocalMonsterPartyData m_oColosseumLeagueDefenseParty;
	
	public LocalMonsterMgr()
	{
		m_oListMonster = new List<LocalMonsterData>();
		m_oListParty = new List<LocalMonsterPartyData>();
		m_oListEndlessParty = new List<LocalMonsterPartyData>();
		m_nPartyDefaultNo = 0;
		
		m_oColosseumLeagueAttackParty = new LocalMonsterPartyData(1);
		m_oColosseumLeagueDefenseParty = new LocalMonsterPartyData(1);
	}
	
	/// <summary>
	/// データをセーブする.
	/// </summary>
	public bool SaveData()
	{
		int size;
		string strData = string.Empty;
		
		// Each list becomes one string made of every element's GetDataString followed by
		// SaveDataMgr.s_cSepObj. The count is stored beside it so LoadData can check the split;
		// for two monsters the string is A, separator, B, separator before trimming.
		size = m_oListMonster.Count;
		foreach (LocalMonsterData data in m_oListMonster) {
			strData += data.GetDataString() + SaveDataMgr.s_cSepObj;
		}
		// Drops the last character, which is the separator after the final element; an empty list
		// stays an empty string.
		if (strData.Length > 0) {	strData = strData.Substring(0, strData.Length-1); }
		PlayerPrefs.SetInt(KEY_MONSTER_DATA_SIZE, size);
		PlayerPrefs.SetString(KEY_MONSTER_DATA_ARRAY, strData);
		
		strData = string.Empty;
		size = m_oListParty.Count;
		foreach (LocalMonsterPartyData data in m_oListParty) {
			strData += data.GetDataString() + SaveDataMgr.s_cSepObj;
		}
		if (strData.Length > 0) {	strData = strData.Substring(0, strData.Length-1); }
		PlayerPrefs.SetInt(KEY_MONSTER_PARTY_DATA_SIZE, size);
		PlayerPrefs.SetString(KEY_MONSTER_PARTY_DATA_ARRAY, strData);
		PlayerPrefs.SetInt(KEY_MONSTER_PARTY_DEFAULT_NO, m_nPartyDefaultNo);
		
		strData = string.Empty;
		size = m_oListEndlessParty.Count;
		foreach (LocalMonsterPartyData data in m_oListEndlessParty) {
			strData += data.GetDataString() + SaveDataMgr.s_cSepObj;
		}
		if (strData.Length > 0) {	strData = strData.Substring(0, strData.Length-1); }
		PlayerPrefs.SetInt(KEY_MONSTER_ENDLESS_PARTY_DATA_SIZE, size);
		PlayerPrefs.SetString(KEY_MONSTER_ENDLESS_PARTY_DATA_ARRAY, strData);
		PlayerPrefs.SetInt(KEY_MONSTER_ENDLESS_PARTY_DEFAULT_NO, m_nPartyDefaultNo);
		
		return true;
	}
	
	/// <summary>
	/// データをロードする.
	/// </summary>
	public bool LoadData()
	{
		// If any of the five normal keys is missing, the method returns false before anything is
		// cleared. The endless keys are not checked here.
		if (false == PlayerPrefs.HasKey(KEY_MONSTER_DATA_SIZE)) { return false; }
		if (false == PlayerPrefs.HasKey(KEY_MONSTER_DATA_ARRAY)) { return false; }
		if (false == PlayerPrefs.HasKey(KEY_MONSTER_PARTY_DATA_SIZE)) { return false; }
		if (false == PlayerPrefs.HasKey(KEY_MONSTER_PARTY_DATA_ARRAY)) { return false; }
		if (false == PlayerPrefs.HasKey(KEY_MONSTER_PARTY_DEFAULT_NO)) { return false; }
		
		// Clearing happens before parsing, so a later false return leaves this list and the lists
		// after it empty or only partly filled.
		m_oListMonster.Clear();
		int size = PlayerPrefs.GetInt(KEY_MONSTER_DATA_SIZE);
		string strData = PlayerPrefs.GetString(KEY_MONSTER_DATA_ARRAY);
		// ToCharArray makes Split break on every character of the separator string.
		string[] aData = strData.Split(SaveDataMgr.s_cSepObj.ToCharArray());
		// The stored count must equal the number of split pieces; otherwise loading stops with
		// false.
		if (size != aData.Length) { return false; }
		for (int i = 0; i < size; i++)
		{
			LocalMonsterData data = new LocalMonsterData(aData[i]);
			m_oListMonster.Add(data);
		}
		
		m_oListParty.Clear();
		size = PlayerPrefs.GetInt(KEY_MONSTER_PARTY_DATA_SIZE);
		strData = PlayerPrefs.GetString(KEY_MONSTER_PARTY_DATA_ARRAY);
		aData = strData.Split(SaveDataMgr.s_cSepObj.ToCharArray());
		if (size != aData.Length) { return false; }
		for (int i = 0; i < size; i++)
		{
			// The 0 passed here is replaced by the id that LoadDataString reads from the string.
			LocalMonsterPartyData data = new LocalMonsterPartyData(0);
			if (false == data.LoadDataString(aData[i])) {	return false; }
			m_oListParty.Add(data);
		}
		m_nPartyDefaultNo = PlayerPrefs.GetInt(KEY_MONSTER_PARTY_DEFAULT_NO);
		
		m_oListEndlessParty.Clear();
		size = PlayerPrefs.GetInt(KEY_MONSTER_ENDLESS_PARTY_DATA_SIZE);
		strData = PlayerPrefs.GetString(KEY_MONSTER_ENDLESS_PARTY_DATA_ARRAY);
		aData = strData.Split(SaveDataMgr.s_cSepObj.ToCharArray());
		if (size != aData.Length) { return false; }
		for (int i = 0; i < size; i++)
		{
			LocalMonsterPartyData data = new LocalMonsterPartyData(0);
			if (false == data.LoadDataString(aData[i])) {	return false; }
			m_oListEndlessParty.Add(data);
		}
		
		return true;
	}
	
	public void Update(float deltaTime)
	{
	}
	
	/// <summary>
	/// データを作成する.
	/// </summary>
	public void Construct()
	{
		// Order is required: both party builders read m_oListMonster positions 0 to 4, so the
		// monster list must already hold at least five entries.
		CreateDummyMonsters();
		CreateDummyPartys();
		CreateDummyEndlessPartys();
	}
	
	private void CreateDummyMonsters()
	{
		// The list is cleared and refilled in this fixed order; positions 0 to 4 become party 1 of
		// both party kinds.
		m_oListMonster.Clear();
		
		AddMonster(32,1,1);	
		AddMonster(53,1,1);	
		AddMonster(113,1,1);	
		AddMonster(162,1,1); 
		AddMonster(186,1,1);
		AddMonster(1,1,1); 
		AddMonster(1,1,1); 
		AddMonster(1,1,1);
		AddMonster(1, 5, 5);
		AddMonster(2, 10, 10);
		AddMonster(3, 15, 15);
		AddMonster(4, 10, 10);
		AddMonster(169, 99, 20);		
		AddMonster(170, 99, 20);		
				
		AddMonster(248, 1, 1); //初回戦闘用（タイル王）
		AddMonster(249, 1, 1); //tutorial_database_maker参照
		AddMonster(250, 1, 1);
		AddMonster(251, 1, 1);
		AddMonster(252, 1, 1);
		AddMonster(254, 1, 1);
		AddMonster(255, 1, 1);
		AddMonster(256, 1, 1);
		
		AddMonster(204, 1, 1); //背景用、図鑑：202
	}
	
	public LocalMonsterData GetMonsterAt(int at)
	{
		// Indexes by list position, not by monster id; a position out of range throws from List.
		return m_oListMonster[at];
	}
	
	private void CreateDummyPartys()
	{
		m_oListParty.Clear();
		// Creates parties numbered 1 to 5 with empty slots, then fills only party 1 and makes it
		// the default.
		for (int i = 1; i <= 5; i++)
		{
			m_oListParty.Add(new LocalMonsterPartyData(i));
		}
		
		LocalMonsterPartyData party = SearchParty(1);
		
		int nAt=0;
		// nAt walks positions 0 to 4, so party 1 gets the m_nId of the first five monsters in list
		// order.
		int id1 = m_oListMonster[nAt++].m_nId;
		int id2 = m_oListMonster[nAt++].m_nId;
		int id3 = m_oListMonster[nAt++].m_nId;
		int id4 = m_oListMonster[nAt++].m_nId;
		int id5 = m_oListMonster[nAt++].m_nId;
		if (party != null) {
			party.SetParty(id1,id2,id3,id4,id5);
		}
		m_nPartyDefaultNo = 1;
	}
	
	private void CreateDummyEndlessPartys()
	{
		m_oListEndlessParty.Clear();
		// Creates three endless parties numbered 1 to 3, and only number 1 is filled.
		// m_nPartyDefaultNo is not changed here.
		for (int i = 1; i <= 3; i++)
		{
			m_oListEndlessParty.Add(new LocalMonsterPartyData(i));
		}
		
		LocalMonsterPartyData party = SearchEndlessParty(1);
		
		int nAt=0;
		int id1 = m_oListMonster[nAt++].m_nId;
		int id2 = m_oListMonster[nAt++].m_nId;
		int id3 = m_oListMonster[nAt++].m_nId;
		int id4 = m_oListMonster[nAt++].m_nId;
		int id5 = m_oListMonster[nAt++].m_nId;
		if (party != null) {
			party.SetParty(id1,id2,id3,id4,id5);
		}
	}
	
	private LocalMonsterData SearchMonster(int id)
	{
		// A linear scan that returns the first monster whose m_nId matches, or null when none
		// does.
		foreach (LocalMonsterData data in m_oListMonster) {
			if (data.m_nId == id) { return data; }
		}
		return null;
	}
	
	private void AddMonster(int id, int level, int skillLevel)
	{
		LocalMonsterData monsterData = new LocalMonsterData(id, level, skillLevel);
		m_oListMonster.Add(monsterData);
	}
	
	private void RemoveMonster(int id)
	{
		LocalMonsterData monsterData = SearchMonster(id);
		m_oListMonster.Remove(monsterData);
	}
	
	private LocalMonsterPartyData SearchParty(int id)
	{
		foreach (LocalMonsterPartyData data in m_oListParty) {
			if (data.m_nId == id) { return data; }
		}
		return null;
	}
	
	private LocalMonsterPartyData SearchEndlessParty(int id)
	{
		foreach (LocalMonsterPartyData data in m_oListEndlessParty) {
			if (data.m_nId == id) { return data; }
		}
		return null;
	}


	/// <summary>
	/// コロシアムリーグのアタックパーティを取得
	/// </summary>
	public LocalMonsterPartyData GetColosseumLeagueAttackParty()
	{
		return m_oColosseumLeagueAttackParty;
	}
	
	/// <summary>
	/// コロシアムリーグのディフェンスパーティを取得
	/// </summary>
	public LocalMonsterPartyData GetColosseumLeagueDefenseParty()
	{
		return m_oColosseumLeagueDefenseParty;
	}


	/// <summary>
	/// パーティを設定
	/// </summary>
	private void SetParty(int id, int umId1, int umId2, int umId3, int umId4, int umId5)
	{
		// id must be an existing number in m_oListParty, because the SearchParty result is used
		// without a check.
		LocalMonsterPartyData party = SearchParty(id);
		party.SetParty(umId1,umId2,umId3,umId4,umId5);
	}
	
	/// <summary>
	/// マスタデータマネージャにモンスター情報を設定する
	/// </summary>
	public void SetUserMonsterListForUserMaster()
	{
		// Rebuilds the master list from scratch: it clears the list, then adds one userMonsterData
		// per local monster, in list order.
		masterDataManager.Instance.userMonster.clearMonsterList();
		foreach (LocalMonsterData data in m_oListMonster)
		{
			masterDataManager.Instance.userMonster.addMonsterData(data.CreateUserMonsterData());
		}
	}
	
	/// <summary>
	/// パワーアップ ガチャ用
	/// レベルアップされない分の足しこみ量を求める
	/// </summary>
	public void PowerUpMonsterForUserMaster_GT( int targetId, int sAddExp )
	{

		// targetId must match a local monster's m_nId. Experience is added while the level is
		// kept, and then both master lists are rebuilt from local data so the change reaches them.
		// For example, m_nExp 100 with sAddExp 50 becomes 150 at the same level.
		LocalMonsterData data = SearchMonster(targetId);
		int nBeforeLevel;

		nBeforeLevel = data.m_nLevel;
		data.m_nExp = data.m_nExp + sAddExp;

		// ガチャ処理によるモンスター経験地増加によるレベル変化を戻す。
		data.m_nLevel = nBeforeLevel;
		
		SetUserMonsterListForUserMaster();
		
		SetUserMonsterPartyListForUserMaster();
	
	}

	/// <summary>
	/// アビリティ開放
	/// アビリティ開放後のモンスターの状態をマスタ側に保 ガチャ用
	/// </summary>
	public void AbilityOpenMonsterForUserMaster_GT( int targetId, int sAddAbilityId )
	{
		
		LocalMonsterData data = SearchMonster(targetId);
		
		List<int> idList = new List<int>();
		// Copies the current abilities into a list so one id can be appended, then replaces the
		// array with the longer one: {3, 7} plus 9 becomes {3, 7, 9}.
		foreach (var id in data.m_nAbilityList){
			idList.Add(id);	
		}
		
		idList.Add(sAddAbilityId);

		data.m_nAbilityList = idList.ToArray();	// ここでアビリティ追加

		SetUserMonsterListForUserMaster(); // 情報上げ
		SetUserMonsterPartyListForUserMaster(); // 情報上げ

	}	

	/// <summary>
	/// MasterIdを指定してモンスター情報を削除する
	/// </summary>
	public bool ConsumeMonsterForUserMasterByMonsterMasterId( int masterId ,int num )
	{
		// 指定モンスターのIDを求める
		if( masterId <= 0 )
			return false;
		
		// Removes num monsters one at a time, each pass looking up a user monster with this master
		// id through searchFreeMonsterDataByMasterId. A num of zero or less removes nothing and
		// returns true. Only the master manager's list changes, not m_oListMonster.
		for (; num > 0; num--)
		{	
	 		// M1.フリー撤去
			// 指定モンスターのIDを取得
			// 指定IDなしの場合、エラーリターン
			int nUserMonsterId = masterDataManager.Instance.userMonster.searchFreeMonsterDataByMasterId( masterId );
			// An id of zero or less means no match, and the method returns false; removals made in
			// earlier passes stay done.
			if( nUserMonsterId <= 0 )
				return false;
		
			// 指定モンスターの削除を行う
			masterDataManager.Instance.userMonster.removeMonsterData( nUserMonsterId );
		
		}
		

		return true;
	}


	/// <summary>
	/// マスタデータマネージャにモンスター情報を追加する
	/// </summary>
	public int GetMonsterForUserMaster( int masterId, int level, int skillLevel )
	{
		// The new monster goes into both the local list and the master manager. The returned
		// UserMonsterId is whatever UpdateUserMonsterData wrote into the fresh userMonsterData.
		LocalMonsterData data = new LocalMonsterData(masterId, level, skillLevel);
		m_oListMonster.Add(data);
		
		userMonsterData monsterData = new userMonsterData();
		data.UpdateUserMonsterData(monsterData);
		masterDataManager.Instance.userMonster.addMonsterData(monsterData);
		
		return monsterData.UserMonsterId;
	}
	
	/// <summary>
	/// マスタデータマネージャにパーティ情報を設定する
	/// </summary>
	public void SetUserMonsterPartyListForUserMaster()
	{
		// Rebuilt the same way as the monster list; the default number is copied afterwards so it
		// applies to the new party list.
		masterDataManager.Instance.userMonster.clearMonsterPartyList();
		foreach (LocalMonsterPartyData data in m_oListParty)
		{
			masterDataManager.Instance.userMonster.addMonsterPartyData(data.CreateUserMonsterPartyData());
		}
		masterDataManager.Instance.userMonster.monsterPartyDefaultNo = m_nPartyDefaultNo;
	}
	
	/// <summary>
	/// マスタデータマネージャにエンドレスパーティ情報を設定する
	/// </summary>
	public void SetUserMonsterEndlessPartyListForUserMaster()
	{
		// Unlike the normal parties, no default number is copied for the endless list.
		masterDataManager.Instance.userMonster.clearMonsterEndlessPartyList();
		foreach (LocalMonsterPartyData data in m_oListEndlessParty)
		{
			masterDataManager.Instance.userMonster.addMonsterEndlessPartyData(data.CreateUserMonsterPartyData());
		}
	}
	
	/// <summary>
	/// マスタデータマネージャにパーティの情報をセットアップ
	/// </summary>
	public void SetPartyForUserMaster(int no, int[] aParty)
	{
		// no must be an existing party number. The local party is changed first, then the master
		// manager is updated for the same number with the same array.
		LocalMonsterPartyData party = SearchParty(no);
		party.SetParty(aParty);
		masterDataManager.Instance.userMonster.updateMonsterPartyData(no, aParty);
	}
	
	/// <summary>
	/// マスタデータマネージャにエンドレスパーティの情報をセットアップ
	/// </summary>
	public void SetEndlessPartyForUserMaster(int no, int[] aParty)
	{
		// The same order as SetPartyForUserMaster, but against the endless list; no must exist in
		// m_oListEndlessParty.
		LocalMonsterPartyData party = SearchEndlessParty(no);
		party.SetParty(aParty);
		masterDataManager.Instance.userMonster.updateMonsterEndlessPartyData(no, aParty);
	}


	/// <summary>
	/// コロシアムリーグのアタックパーティを設定する
	/// </summary>
	public void SetColosseumLeagueAttackParty(int[] aParty)
	{
		// The same int array goes to the local party, which keeps at most five ids and pads the
		// rest with zeros, and goes unchanged to the master manager.
		LocalMonsterPartyData getData = GetColosseumLeagueAttackParty();

		getData.SetParty(aParty);

		masterDataManager.Instance.userMonster.updateColosseumLeagueAttackPartyData(aParty);
	}
	
	/// <summary>
	/// コロシアムリーグのディフェンスパーティを設定する
	/// </summary>
	public void SetColosseumLeagueDefenseParty(int[] aParty)
	{
		LocalMonsterPartyData getData = GetColosseumLeagueDefenseParty();

		getData.SetParty(aParty);

		masterDataManager.Instance.userMonster.updateColosseumLeagueDefensePartyData(aParty);
	}


	/// <summary>
	/// マスタデータマネージャにパーティデフォルトNoをセットする
	/// </summary>
	public void SetPartyDefaultNoForUserMaster( int no )
	{
		// Keeps the local and master default numbers equal; the value is not checked against the
		// existing party numbers.
		m_nPartyDefaultNo = no;
		masterDataManager.Instance.userMonster.monsterPartyDefaultNo = m_nPartyDefaultNo;
	}
	
	/// <summary>
	/// ランダムでモンスターを1つ取得
	/// </summary>
	public int GetRandomMonsterMasterId()
	{
		Dictionary<int, monsterMasterData> dictMaster = masterDataManager.Instance.monsterMasterDataList;
		
		List<int> masterKeyList = new List<int>();
		foreach( var key in dictMaster.Keys){
			masterKeyList.Add(key);	
		}
		
		// Random.Range with int bounds excludes the upper bound, so with 3 keys the index is 0, 1
		// or 2. The method returns that record's MonsterId, not the key.
		int mrKey = UnityEngine.Random.Range( 0 , masterKeyList.Count );

		return dictMaster[masterKeyList[mrKey]].MonsterId ;

	}
	
	/// <summary>
	/// お気に入りフラグを設定する
	/// </summary>
	public void SetFavoriteFlag( int monsterId, int favoriteFlag)
	{
		// 既存操作フローにそった処理
		UserMonster user = masterDataManager.Instance.userMonster;
		
		// monsterId is passed to getMonsterData, and the flag is written on the record it returns,
		// in the master manager only.
		userMonsterData mData = user.getMonsterData( monsterId );
		
		mData.IsFavoriteFlag = favoriteFlag;

	}
	
	/// <summary>
	/// 指定されたレアリティをもつモンスターIDを取得
	/// </summary>
	public int[] GetMonsterMasterIdsForRarity( int rare , int numPick )
	{  
		List<int> idList = new List<int>();
		
		// Collects the MonsterId of every master record whose Rare equals rare, in dictionary
		// enumeration order.
		foreach( var key in masterDataManager.Instance.monsterMasterDataList.Keys)
		{
			if( masterDataManager.Instance.monsterMasterDataList[key].Rare == rare )
			{
				idList.Add( masterDataManager.Instance.monsterMasterDataList[key].MonsterId );
			}
		}
		
		// Caps the count at the matches found, so asking for 5 of 3 matches gives 3. The first
		// numPick matches are taken, with no shuffling.
		if( numPick > idList.Count )
			numPick = idList.Count;
	
		int[] table = new int[numPick];
		for( int i=0; i < numPick; ++i)
			table[i] = idList[i];
	
		return table;
	}
	
	/// <summary>
	/// 進化情報を作成
	/// </summary>
	public monsterEvolutionInfo[] CreateMonsterEvolutionInfos()
	{
		//----------------------------------------------
		// 仮実装データ生成
		//----------------------------------------------
		
		List<monsterEvolutionInfo> list =
		new List<monsterEvolutionInfo> ();
		
		// Three fixed entries; monsterEvolutionInfo defines what each constructor argument means.
		list.Add( new monsterEvolutionInfo(1,11,3) );
		list.Add( new monsterEvolutionInfo(2,12,2) );
		list.Add( new monsterEvolutionInfo(3,13,1) );

		return list.ToArray();
	}
	
	/// <summary>
	/// 素材一覧用のデータ作成
	/// </summary>
	public void SetMaterialListForUserMaster()
	{
		// Replaces the master material list with 36 generated entries from two 6-by-3 passes, with
		// MaterialId running from 1 to 36.
		masterDataManager.Instance.userMonster.materialDataList.Clear();
		
		userMaterialData MaterialData ;
		int nMaterialId = 1;
	
		for( var m = 0 ; m < 6 ; m++)
		{
			for( var n = 0 ; n < 3 ; n++)
			{
	
				MaterialData = new userMaterialData();
				MaterialData.MaterialId = nMaterialId++;
				// n sets the hundreds and m the tens: m = 2, n = 1 gives 200 + 20 = 220. The
				// material count equals the code.
				MaterialData.MaterialCode = ( n + 1 ) * 100 + m * 10 ;
				MaterialData.MaterialNum = MaterialData.MaterialCode;
				masterDataManager.Instance.userMonster.materialDataList.Add( MaterialData );
			}
		
		}
		
		for( var m = 0 ; m < 6 ; m++)
		{
			for( var n = 0 ; n < 3 ; n++)
			{
	
				MaterialData = new userMaterialData();
				MaterialData.MaterialId = nMaterialId++;
				// This pass puts m in the units digit: m = 2, n = 1 gives 202. The codes match the
				// first pass only for m = 0, as 100, 200 and 300.
				MaterialData.MaterialCode = ( n + 1 ) * 100 + m ;
				MaterialData.MaterialNum = MaterialData.MaterialCode;
				masterDataManager.Instance.userMonster.materialDataList.Add( MaterialData );
			}
		
		}

	}
	
}
