/*
 * Builds and holds the offline data layer: seven local managers for player, monster, world, user,
 * gacha, shop and present data, plus master tables from JSON text resources, imported data tables
 * and hard-coded lists. ConstructLocalizeMessage, ConstructMaster and Construct are exposed as
 * separate setup steps, and Update ticks the managers each frame. Each JSON loader reads a
 * resource through LoadLocalData, which wraps the text with a trailing sentinel node. It parses
 * the result with JSONObject and passes every node but the last to masterDataManager or the Calc
 * classes. Construct either builds fresh player data or picks the saved player, then publishes it
 * to the user master.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class APILocalData
{
	/// <summary>
	/// One manager per domain, created in the constructor and not reassigned in this class. They
	/// are public so other code reaches local data through this object.
	/// </summary>
	public LocalPlayerMgr m_oPlayerMgr;
	public LocalMonsterMgr m_oMonsterMgr;
	public LocalWorldMgr m_oWorldMgr;
	public LocalUserMgr m_oUserMgr;
	public LocalGachaMgr m_oGachaMgr;
	public LocalShopMgr m_oShopMgr;
	public LocalPresentMgr m_oPresentMgr;

	//----------------------------------------------------------------------
	public APILocalData()
	{
		// Managers are only allocated here; they are filled in Construct.
		m_oPlayerMgr = new LocalPlayerMgr();
		m_oMonsterMgr = new LocalMonsterMgr();
		m_oWorldMgr = new LocalWorldMgr();
		m_oUserMgr = new LocalUserMgr();
		m_oGachaMgr = new LocalGachaMgr();
		m_oShopMgr = new LocalShopMgr();
		m_oPresentMgr = new LocalPresentMgr();
	}

	//----------------------------------------------------------------------
	public void ConstructLocalizeMessage()
	{
		// Only wraps LoadLocalizeMessageMaster, which appends English rows to masterDataManager.
		this.LoadLocalizeMessageMaster();
	}
	
	//----------------------------------------------------------------------
	public void ConstructCommon()
	{
	}

	//----------------------------------------------------------------------
	public void ConstructMaster()
	{
		// User and monster level tables go to the static CalcUser and CalcMonster classes rather
		// than to masterDataManager.
		this.SetLevelMasterForCalcUser();
		this.SetLevelMasterForCalcMonster();

		// Asset categories come from a fixed list in code, not from a resource.
		this.SetDummyAssetCategoryMasterForAssetData();

		// The JSON loaders and hard-coded lists below each clear their masterDataManager list
		// before filling it. Calling ConstructMaster again therefore replaces those lists instead
		// of duplicating rows.
		this.LoadMonsterMaterialMaster();
		this.LoadMonsterActionSkillMaster();
		this.LoadAbilityMaster();

		this.LoadMonsterEvolutionMaster();

		this.LoadWorldDungeonFloorMessageMaster();
		this.LoadWorldStageMaster();
		this.LoadWorldAreaMaster();
		this.LoadWorldMaster();
		this.LoadWorldStarMaster();
		// Login bonus, bonus reward and marquee masters are filled from hard-coded entries.
		this.SetDummyLoginBonusMaster();
		this.SetDummyLoginBonusRewardMaster();
		this.SetDummyMarqueeMaster();
	}
	
	//----------------------------------------------------------------------
	public void Construct()
	{
		// On false, fresh player, user, monster and world data are built. On true, the active
		// player is looked up by APIAgent.Instance.userId instead.
		if (SaveDataMgr.LoadAll() == false)
		{
			m_oPlayerMgr.Construct();
			// The player must be constructed first, because the user manager is built from
			// m_oPlayerMgr.GetPlayer().
			m_oUserMgr.Construct(m_oPlayerMgr.GetPlayer());

			m_oMonsterMgr.Construct();
			m_oWorldMgr.Construct();
			
			// Runs only on the fresh-data path, after the monster and world managers are
			// constructed.
			m_oPlayerMgr.SetDefaltFavoriteMonsterForUserMaster();
		}
		else
		{
			LocalUserData wkUser;
			// Picks the user manager's record for APIAgent.Instance.userId and makes it the active
			// player.
			wkUser = m_oUserMgr.GetUser(APIAgent.Instance.userId);
			m_oPlayerMgr.SetPlayer(wkUser);
		}

		// Both paths then push the user data, party cost, monster list, party lists and material
		// list into the user master. These calls therefore rely on the player chosen above.
		m_oPlayerMgr.SetUserDataForUserMaster();
		m_oPlayerMgr.UpdatePartyCostMaxForUserMaster();
		m_oMonsterMgr.SetUserMonsterListForUserMaster();
		m_oMonsterMgr.SetUserMonsterPartyListForUserMaster();
		m_oMonsterMgr.SetUserMonsterEndlessPartyListForUserMaster();
		m_oMonsterMgr.SetMaterialListForUserMaster();

		// Gacha, shop and present managers are constructed on every call, whether or not a save
		// was loaded.
		m_oGachaMgr.Construct();
		m_oShopMgr.Construct();
		m_oPresentMgr.Construct();

		// Logs every user record once setup is finished.
		m_oUserMgr.DumpLogForAll();
	}

	//----------------------------------------------------------------------
	public void Update(float deltaTime)
	{
		// Ticks six managers with the same frame delta; the user manager gets no Update call here.
		m_oMonsterMgr.Update(deltaTime);
		m_oPlayerMgr.Update(deltaTime);
		m_oWorldMgr.Update(deltaTime);
		m_oGachaMgr.Update(deltaTime);
		m_oShopMgr.Update(deltaTime);
		m_oPresentMgr.Update(deltaTime);
	}
	
	//----------------------------------------------------------------------
	private void SetLevelMasterForCalcUser()
	{
		// User level data comes from DataAssetManager tables, not from the JSON resources. The
		// table is fetched by name and cast, so an object of another type under that name throws
		// InvalidCastException.
		UserExperienceTable oUserExpTable = (UserExperienceTable)DataAssetManager.Instance.GetTable("UserExperienceTable");
		// Rows with a nonzero DeleteFlg are dropped before conversion, so a row flagged 1 never
		// reaches CalcUser.
		IEnumerable<UserExperienceTable.UserExperienceData> oExpDataList = oUserExpTable.GetAllData.Where(x => x.DeleteFlg == 0);

		List<UserExperienceMasterData> exp = new List<UserExperienceMasterData>();
		foreach (UserExperienceTable.UserExperienceData item in oExpDataList)
		{
			UserExperienceMasterData exp1 = UserExperienceMasterData.makeInstance(item);
			exp.Add(exp1);
		}

		UserExperienceMasterData[] arrExp = exp.ToArray();


		UserEnhanceTable oUserEnhanceTable = (UserEnhanceTable)DataAssetManager.Instance.GetTable("UserEnhanceTable");
		IEnumerable<UserEnhanceTable.UserEnhanceData> oEnhanceDataList = oUserEnhanceTable.GetAllData.Where(x => x.DeleteFlg == 0);

		List<UserEnhanceMasterData> enhance = new List<UserEnhanceMasterData>();
		foreach (UserEnhanceTable.UserEnhanceData item in oEnhanceDataList)
		{
			UserEnhanceMasterData enhance1 = UserEnhanceMasterData.makeInstance(item);
			enhance.Add(enhance1);
		}

		UserEnhanceMasterData[] arrEnhance = enhance.ToArray();

		// Both arrays are handed over only after they are fully built, experience first and then
		// enhance.
		CalcUser.SetUserExperienceMaster (arrExp);
		CalcUser.SetUserEnhanceMaster (arrEnhance);
	}
	
	//----------------------------------------------------------------------
	private void SetLevelMasterForCalcMonster()
	{
		int nCount;

		// Monster experience comes from a JSON resource, parsed into nodes that end with the
		// sentinel added by LoadLocalData.
		JSONObject nodes = new JSONObject(this.LoadLocalData("MonsterExperienceParameter"));

		// Count - 1 excludes the final sentinel node. If the resource yields three data nodes,
		// Count is 4 and the array gets three slots.
		nCount = nodes.Count - 1;

		MonsterExperienceMasterData[] arrMaster = new MonsterExperienceMasterData[nCount];

		for (int i = 0; i < nCount; i ++)
		{
			// The loop index is passed to makeInstance and also used as the array slot, so slot i
			// holds node i.
			MonsterExperienceMasterData masterData =
				MonsterExperienceMasterData.makeInstance(nodes[i], false, i);

			arrMaster[i] = masterData;
		}
		CalcMonster.SetMonsterExperienceMaster(arrMaster);
	}

	//----------------------------------------------------------------------
	private void LoadLocalizeMessageMaster()
	{
		//jsonファイルから読み込んでデータ保存

		JSONObject nodes = new JSONObject(this.LoadLocalData("LocalizeMessageParameter"));
		// Uses the same sentinel skip as the other loaders.
		int nCount = nodes.Count-1;

		// getLangauge always returns English, so only rows whose LanguageKey is English are kept.
		string language = this.getLangauge();

		for (int i = 0; i < nCount; i ++)
		{
			LocalizeMessageMasterData masterData =
				LocalizeMessageMasterData.makeInstance(nodes[i]);

			// Rows for other languages are parsed and then discarded. Nothing clears the list
			// first, so each call appends again.
			if (masterData.LanguageKey.Equals(language))
			{
				masterDataManager.Instance.addLocalizeMessageMasterList(masterData);
			}
		}		
	}
	private string getLangauge()
	{
		// Application.systemLanguage is Unity's SystemLanguage enum, and ToString gives names such
		// as English or Japanese.
		string language = Application.systemLanguage.ToString();
		//仮に日本語設定でもDBにJapaneseレコードが登録されるまでは英語表記で進める。
		if(!language.Equals("English"))
		{
			// Any other language, Japanese included, is replaced, so the method returns English in
			// every case.
			language = "English";
		}
		return language;
	}
	//----------------------------------------------------------------------
	private void LoadMonsterActionSkillMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("MonsterActionSkillParameter"));

		int nCount;

		nCount = nodes.Count - 1;

		// Clearing first means that after each call the list holds only this resource's rows.
		masterDataManager.Instance.clearActionSkillMasterList();

		for (int i = 0; i < nCount; i ++)
		{
			actionSkillMasterData masterData =
				actionSkillMasterData.makeInstance(nodes[i], false, i);

			masterDataManager.Instance.addActionSkillMasterList(masterData);

		}
	}

	//----------------------------------------------------------------------
	private void LoadAbilityMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("AbilityParameter"));

		int nCount;

		nCount = nodes.Count - 1;

		masterDataManager.Instance.clearAbilityMasterList();

		for (int i = 0; i < nCount; i ++)
		{
			abilityMasterData masterData =
				abilityMasterData.makeInstance(nodes[i], false, i);
			
			masterDataManager.Instance.addAbilityMasterList(masterData);
			
		}
	}
	
	//----------------------------------------------------------------------
	private void LoadMonsterEvolutionMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("MonsterEvolutionParameter"));
		
		int nCount;
		
		nCount = nodes.Count - 1;
		
		masterDataManager.Instance.clearEvolutionMasterList();
		
		for (int i = 0; i < nCount; i ++)
		{
			evolutionMasterData masterData =
				evolutionMasterData.makeInstance(nodes[i], false, i);
			
			masterDataManager.Instance.addEvolutionMasterList(masterData);
			
		}
	}

	//----------------------------------------------------------------------
	private void LoadMonsterMaterialMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("MonsterMaterialParameter"));
	
		int nCount;
		
		nCount = nodes.Count - 1;
		
		masterDataManager.Instance.clearEvolutionMaterialMasterList();
		
		for (int i = 0; i < nCount; i ++)
		{
			evolutionMaterialMasterData masterData =
				evolutionMaterialMasterData.makeInstance(nodes[i], false, i);
			
			masterDataManager.Instance.addEvolutionMaterialMasterList(masterData);
		}
	}

	//----------------------------------------------------------------------
	private void LoadWorldStarMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("WorldStarParameter"));
		
		int nCount;
		
		nCount = nodes.Count - 1;
		
		masterDataManager.Instance.clearWorldStarMasterList();
		
		for (int i = 0; i < nCount; i ++)
		{
			WorldStarMasterData masterData =
				WorldStarMasterData.makeInstance(nodes[i], false, i);
			
			masterDataManager.Instance.addWorldStarMasterList(masterData);
		}
	}

	//----------------------------------------------------------------------
	private void LoadWorldMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("WorldParameter"));
		
		int nCount;
		
		nCount = nodes.Count - 1;
		
		masterDataManager.Instance.clearWorldMasterList();
		
		for (int i = 0; i < nCount; i ++)
		{
			WorldMasterData masterData =
				WorldMasterData.makeInstance(nodes[i], false, i);
			
			masterDataManager.Instance.addWorldMasterList(masterData);
		}
	}

	//----------------------------------------------------------------------
	private void LoadWorldAreaMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("WorldAreaParameter"));
		
		int nCount;
		
		nCount = nodes.Count - 1;
		
		masterDataManager.Instance.clearWorldAreaMasterList();
		
		for (int i = 0; i < nCount; i ++)
		{
			// WorldAreaMasterData is built from the node alone; unlike the neighbouring loaders,
			// it gets no flag or index arguments.
			WorldAreaMasterData masterData =
				WorldAreaMasterData.makeInstance(nodes[i]);
			
			masterDataManager.Instance.addWorldAreaMasterList(masterData);
		}
		
	}

	//----------------------------------------------------------------------
	private void LoadWorldStageMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("WorldStageParameter"));
		
		int nCount;
		
		nCount = nodes.Count - 1;
		
		masterDataManager.Instance.clearWorldStageMasterList();
		
		for (int i = 0; i < nCount; i ++)
		{
			WorldStageMasterData masterData =
				WorldStageMasterData.makeInstance(nodes[i], false, i);
			
			masterDataManager.Instance.addWorldStageMasterList(masterData);

		}
	}

	//----------------------------------------------------------------------
	private void LoadWorldDungeonFloorMessageMaster()
	{
		JSONObject nodes = new JSONObject(this.LoadLocalData("WorldDungeonFloorMessageParameter"));

		int nCount;

		nCount = nodes.Count - 1;

		masterDataManager.Instance.clearWorldDungeonFloorMessageMasterList();

		for (int i = 0; i < nCount; i ++)
		{
			WorldDungeonFloorMessageMasterData masterData =
				WorldDungeonFloorMessageMasterData.makeInstance(nodes[i], false, i);

			masterDataManager.Instance.addWorldDungeonFloorMessageMasterList(masterData);
		}

	}

	//----------------------------------------------------------------------
	private void SetDummyAssetCategoryMasterForAssetData()
	{
		// Eleven fixed categories, each with an id equal to its array index plus one; for example,
		// slot 3 holds id 4.
		AssetCategoryMasterData[] arrMaster = new AssetCategoryMasterData[11];
		arrMaster[0]	= new AssetCategoryMasterData(1, "モンスター");
		arrMaster[1]	= new AssetCategoryMasterData(2, "スターピース");
		arrMaster[2]	= new AssetCategoryMasterData(3, "ガチャPt");
		arrMaster[3]	= new AssetCategoryMasterData(4, "ゴールド");
		arrMaster[4]	= new AssetCategoryMasterData(5, "経験値");
		arrMaster[5]	= new AssetCategoryMasterData(6, "アイテム");
		arrMaster[6]	= new AssetCategoryMasterData(7, "モンスター所持枠");
		arrMaster[7]	= new AssetCategoryMasterData(8, "デッキコスト");
		arrMaster[8]	= new AssetCategoryMasterData(9, "フレンド上限数");
		arrMaster[9]	= new AssetCategoryMasterData(10, "スタミナ上限数");
		arrMaster[10]	= new AssetCategoryMasterData(11, "ガチャチケット");
		
		AssetData.SetMasterData(arrMaster);
	}
	
	//----------------------------------------------------------------------
	private void SetDummyLoginBonusMaster()
	{
		masterDataManager.Instance.clearLoginBonusMasterList();
		// Two bonuses with ids 1 and 2 replace whatever the list held.
		masterDataManager.Instance.addLoginBonusMasterList(new LoginBonusMasterData(1, "ログインボーナス", 1, "12/02", "12/02"));
		masterDataManager.Instance.addLoginBonusMasterList(new LoginBonusMasterData(2, "リリース記念", 2, "12/02", "12/30"));
	}
	
	//----------------------------------------------------------------------
	private void SetDummyLoginBonusRewardMaster()
	{
		masterDataManager.Instance.clearLoginBonusRewardMasterList();
		// Sixteen fixed rows with ids 1 to 16. Rows 1–8 carry 1 as the second argument and rows
		// 9–16 carry 2, while the third argument counts 1 to 8 in each half.
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(1, 1, 1, 3, 0, 500));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(2, 1, 2, 2, 0, 1));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(3, 1, 3, 4, 0, 2000));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(4, 1, 4, 1, 251, 1));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(5, 1, 5, 3, 0, 1000));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(6, 1, 6, 1, 252, 1));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(7, 1, 7, 4, 0, 5000));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(8, 1, 8, 2, 0, 2));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(9, 2, 1, 3, 0, 500));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(10, 2, 2, 2, 0, 1));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(11, 2, 3, 4, 0, 2000));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(12, 2, 4, 2, 0, 1));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(13, 2, 5, 3, 0, 1000));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(14, 2, 6, 2, 0, 1));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(15, 2, 7, 4, 0, 5000));
		masterDataManager.Instance.addLoginBonusRewardMasterList(new LoginBonusRewardMasterData(16, 2, 8, 2, 0, 2));
	}
	
	//----------------------------------------------------------------------
	private void SetDummyMarqueeMaster()
	{
		masterDataManager.Instance.clearMarqueeMasterList();
		// Nine fixed marquee texts with ids 1 to 9, all sharing the trailing arguments 0 and 1.
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(1, "【ヒント】新しいモンスターが欲しいなら、シェイクがおすすめだよ。何度もできるし限定のモンスターもいるからね！", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(2, "【ヒント】モンスターシェイクで、早く同じともだちとシェイクしたときはクエストなどでゲームを進めると待ち時間が短縮されるよ", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(3, "【ヒント】アーシアは、2本指で手前に動かすとまた違う角度で見ることができるよ", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(4, "【秘密】惑星アーシア･･･水と緑に囲まれた惑星。この惑星には天を貫く山々や焦熱の火山、北極の大空洞などの未開の地も多く冒険者の行く手を阻む･･･", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(5, "【秘密】ブラックマジシャン｢ベガ｣･･･惑星ネメシスを襲い、スピカを狙う謎のブラックマジシャン。彼の企みとはいったい･･･？", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(6, "【秘密】スピカ･･･惑星ネメシスのプリンセス。彼女の胸元に光るクリスタルは不思議な力を秘めている･･･", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(7, "【秘密】アルク･･･数々の惑星を巡り、ようやくスピカを見つけることができたのだが、ベガによって行く手を阻まれる。", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(8, "【秘密】ガーディアン･･･伝説では、その力は絶大にしてアーシアの頂点に君臨し外敵を容赦なく排除するとされている･･･", 0, 1));
		masterDataManager.Instance.addMarqueeMasterList(new MarqueeMasterData(9, "【秘密】ニコタマ･･･レアガチャには、ごくまれに２体のモンスターが同時に出てくるニコタマモンスターがいるらしい･･･", 0, 1));
	}
	
	/// <summary>
	/// Used by every JSON loader. Returns the text of a Resources asset under LocalData2, wrapped
	/// so the parser sees the file's entries followed by one sentinel node.
	/// </summary>
	private string LoadLocalData(string strFileName)
	{
		TextAsset oAssetData;
		
		// Resources.Load returns null when nothing is found at that path; casting null gives null,
		// which is handled below.
		oAssetData = (TextAsset)Resources.Load("LocalData2/" + strFileName);
		
		string strData = string.Empty;
		
		// A missing resource leaves strData empty, so callers receive only the braces and the
		// sentinel.
		if (oAssetData != null)
		{
			strData = oAssetData.text;
		}

		// For example, resource text A becomes {A{"data":"0"}}: an opening brace, the file text,
		// the sentinel object and a closing brace.
		strData = "{" + strData + "{\"data\":\"0\"}}";
		
		return strData;
	}
}
