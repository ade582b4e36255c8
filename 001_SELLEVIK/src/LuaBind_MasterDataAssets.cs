/*
** Lua binding: MasterDataAssets
*/
 
using System;
using SELLEVIK;
using SELLEVIK.Chopin;
using SELLEVIK.Chopin.Script;
using UnityEngine;
using UniLua;
 
/// <summary>
/// Exposes the static lookups of MasterDataAssets to Lua scripts as one library table, plus two
/// helpers that add or fetch the MasterDataAssets component on a GameObject. OpenLib registers
/// every wrapper under its Lua name and makes the table its own __index. The lookup wrappers share
/// one path: read positional arguments from the Lua stack, clear the stack, call the matching
/// static method, then push one result back. Array results become Lua arrays, or nil when the C#
/// call returns null, while single records are pushed as instances tagged with a Lua class name and
/// the chunk count as a plain integer.
/// </summary>
public sealed class LuaBind_MasterDataAssets : ICpLuaModule
{
    /// <summary>
    /// Name reported through ICpLuaModule; it is the same string the two component helpers use as
    /// the Lua class name when they push a MasterDataAssets instance.
    /// </summary>
    public string Name { get { return "MasterDataAssets"; } }
    /// <summary>
    /// The C# type this binding wraps; every wrapper except the two component helpers forwards to a
    /// static method of it.
    /// </summary>
    public Type OriginalType { get { return typeof(MasterDataAssets); } }

    /// <summary>
    /// Builds the library table and leaves it on top of the stack; returning 1 tells the caller
    /// that this one table is the result.
    /// </summary>
    public int OpenLib(ILuaState lua)
    {
        // Keys are the names Lua scripts call, and Lua lookups are case-sensitive, so
        // "getMonsterChunkCount" must be written with its lowercase first letter while every other
        // entry starts in uppercase. Adding a binding means adding both a wrapper method and a
        // pair here; a wrapper without a pair cannot be reached from Lua.
        NameFuncPair[] define_funcs = new NameFuncPair[] {
			new NameFuncPair("GetTitleById", _GetTitleById),
            new NameFuncPair("GetFrameById", _GetFrameById),
            new NameFuncPair("GetAllFrames", _GetAllFrames),
            new NameFuncPair("GetFrameConditionById", _GetFrameConditionById),
            new NameFuncPair("GetAllFrameConditionByFrame", _GetAllFrameConditionByFrame),
            new NameFuncPair("GetMonsterRebirthDataListArray", _GetMonsterRebirthDataListArray),
            new NameFuncPair("GetBrotherAbilityArray", _GetBrotherAbilityArray),
            new NameFuncPair("GetBrotherMappingDataArray", _GetBrotherMappingDataArray),
            new NameFuncPair("GetRebirthMonsterFromStageId", _GetRebirthMonsterFromStageId),
            new NameFuncPair("GetMonsterRecordWithCategoryAndEvolutionStep", _GetMonsterRecordWithCategoryAndEvolutionStep),
            new NameFuncPair("GetMonsterRecordsByCategoryArray", _GetMonsterRecordsByCategoryArray),
            new NameFuncPair("GetMonsterRecord", _GetMonsterRecord),
            new NameFuncPair("GetMonsterRecordWithMaterial", _GetMonsterRecordWithMaterial),
            new NameFuncPair("GetMonsterActionSkillRecord", _GetMonsterActionSkillRecord),
            new NameFuncPair("GetWorldStageMasterByDungeonID", _GetWorldStageMasterByDungeonID),
            new NameFuncPair("GetWorldArea", _GetWorldArea),
            new NameFuncPair("GetWorldStageChunkItemByCategoryArray", _GetWorldStageChunkItemByCategoryArray),
            new NameFuncPair("GetWorldStageChunkItemArray", _GetWorldStageChunkItemArray),
            new NameFuncPair("GetWorldStageChunkReverseLookupArray", _GetWorldStageChunkReverseLookupArray),
            new NameFuncPair("GetMonsterChunkRecord", _GetMonsterChunkRecord),
            new NameFuncPair("GetMonsterChunkCollectionDataArray", _GetMonsterChunkCollectionDataArray),
            new NameFuncPair("getMonsterChunkCount", _getMonsterChunkCount),
            new NameFuncPair("GetAbilityRecord", _GetAbilityRecord),
            new NameFuncPair("GetSoulAbilityRecord", _GetSoulAbilityRecord),
            new NameFuncPair("GetSoulAbilityData", _GetSoulAbilityData),
            new NameFuncPair("GetAllAbilityGrowthRecordByGroupIdArray", _GetAllAbilityGrowthRecordByGroupIdArray),
            new NameFuncPair("GetNextAbilityGrowthRecord", _GetNextAbilityGrowthRecord),
            new NameFuncPair("GetAbilityRecordBySearchGrpId", _GetAbilityRecordBySearchGrpId),
            new NameFuncPair("GetEvolutionMaterialRecord", _GetEvolutionMaterialRecord),
            new NameFuncPair("GetMessageRecord", _GetMessageRecord),
            new NameFuncPair("GetFountainData", _GetFountainData),
            new NameFuncPair("GetBannerDataByGeneralMngId", _GetBannerDataByGeneralMngId),
            new NameFuncPair("GetBannerDataByType", _GetBannerDataByType),
            new NameFuncPair("GetConstantNumber", _GetConstantNumber),
            new NameFuncPair("GetStageChallengeData", _GetStageChallengeData),
            new NameFuncPair("GetTipsData", _GetTipsData),
            new NameFuncPair("GetTipsListArray", _GetTipsListArray),
            new NameFuncPair("GetTipsStageData", _GetTipsStageData),
            new NameFuncPair("GetWorldAdviceResultALLArray", _GetWorldAdviceResultALLArray),
            new NameFuncPair("GetWorldAdviceResultData", _GetWorldAdviceResultData),
            new NameFuncPair("GetMonsterSeed", _GetMonsterSeed),
            new NameFuncPair("GetSeedGroupTable", _GetSeedGroupTable),
            new NameFuncPair("GetSeedGroupForMonsterArray", _GetSeedGroupForMonsterArray),
            new NameFuncPair("GetMonsterStone", _GetMonsterStone),
            new NameFuncPair("GetStoneGroupForMaterialArray", _GetStoneGroupForMaterialArray),
            new NameFuncPair("LoadMonsterGrepMaster", _LoadMonsterGrepMaster),
            new NameFuncPair("GetMonsterBerry", _GetMonsterBerry),
            new NameFuncPair("GetBerryGroupArray", _GetBerryGroupArray),
            new NameFuncPair("GetArtifact", _GetArtifact),
            new NameFuncPair("GetStageIdFromBossIdAndTypeAndDifficulty", _GetStageIdFromBossIdAndTypeAndDifficulty),
            new NameFuncPair("GetItemData", _GetItemData),
            new NameFuncPair("New", _New),
            new NameFuncPair("GetComponent", __GetComponent)
		};
        
        // Creates a fresh table holding every pair above and pushes it, so the table sits at index
        // -1.
        lua.L_NewLib(define_funcs);
        // Duplicates the table so one copy is consumed by SetField and the other stays behind as
        // the return value.
        lua.PushValue(-1);
        // Sets table.__index to the table itself and pops the duplicate; if the table is used as a
        // metatable, keys missing on an instance then resolve to these functions.
        lua.SetField(-2, "__index");
        
        return 1;
    }

	/// <summary>
	/// Adds a new MasterDataAssets component to the GameObject passed as argument 1 and returns it.
	/// The stack is not cleared here, so the GameObject stays below the pushed result; returning 1
	/// still hands back only the topmost value, the component.
	/// </summary>
	static int _New( ILuaState lua )
	{
        var	go  = lua.ToObject(1) as GameObject;
		// AddComponent creates a new component on each call, so calling New twice on one
		// GameObject leaves two MasterDataAssets components on it.
		var ret = go.AddComponent<MasterDataAssets>();
        
        // The instance is tagged with the same Lua class name that Name reports.
        CpLuaStackControl.PushInstance( lua, "MasterDataAssets", ret );
 
		return 1;
	}
    
    /// <summary>
    /// Fetches an already attached MasterDataAssets component instead of creating one; Unity's
    /// GetComponent yields null when none is attached. Like New, it leaves the argument on the
    /// stack and relies on returning 1 to pick the top value.
    /// </summary>
    public static int __GetComponent( ILuaState lua )
    {
        var go  = lua.ToObject(1) as GameObject;
        var ret = go.GetComponent<MasterDataAssets>();
        
        CpLuaStackControl.PushInstance( lua, "MasterDataAssets", ret );
 
        return 1;
    }
 
 
	/// <summary>
	/// Takes one number, the title id, and pushes the matching record tagged as TitleData.
	/// </summary>
	static int _GetTitleById( ILuaState lua )
	{
		// Arguments must be read before SetTop(0) below, which discards them.
		int titleId = lua.ToInteger(1);
		// Clearing the stack makes the pushed result the only value, at index 1, and drops any
		// extra arguments a script passed. Every lookup wrapper reads first and clears second;
		// swapping the two steps would make the reads see an empty stack.
		lua.SetTop(0);
	 
		var ret = MasterDataAssets.GetTitleById( titleId );

        // The string is the Lua class name the record is tagged with; tags can be shared, for
        // example four lookups push "MonsterData". The result goes to PushInstance without a null
        // test, unlike the array wrappers.
        CpLuaStackControl.PushInstance( lua, "TitleData", ret );
 
		return 1;
	}
	/// <summary>
	/// Same shape as GetTitleById, keyed by frame id and tagged FrameData.
	/// </summary>
	static int _GetFrameById( ILuaState lua )
	{
		int frameId = lua.ToInteger(1);
		lua.SetTop(0);
	 
		var ret = MasterDataAssets.GetFrameById( frameId );

        CpLuaStackControl.PushInstance( lua, "FrameData", ret );
 
		return 1;
	}
    /// <summary>
    /// Takes no arguments; the stack is still cleared so anything a script passed does not sit
    /// below the result.
    /// </summary>
    static int _GetAllFrames( ILuaState lua )
    {
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetAllFrames();
        // A null from the C# side becomes Lua nil and the wrapper returns at once, so PushArray
        // never receives null; scripts should test for nil before indexing. Every wrapper that
        // uses PushArray repeats this guard.
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        // The collection is placed on the stack as the single result.
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Argument 1 is the player condition master id; one record comes back tagged
    /// FrameConditionData.
    /// </summary>
    static int _GetFrameConditionById( ILuaState lua )
    {
        int playerConditionMstId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetFrameConditionById( playerConditionMstId );

        CpLuaStackControl.PushInstance( lua, "FrameConditionData", ret );
 
        return 1;
    }
    /// <summary>
    /// Lists every frame condition for one frame id, or nil.
    /// </summary>
    static int _GetAllFrameConditionByFrame( ILuaState lua )
    {
        int frameId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetAllFrameConditionByFrame( frameId );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// One integer key selects a rebirth data list, returned as an array or nil.
    /// </summary>
    static int _GetMonsterRebirthDataListArray( ILuaState lua )
    {
        int keyId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterRebirthDataListArray( keyId );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Lists the brother abilities for a brother type, or nil.
    /// </summary>
    static int _GetBrotherAbilityArray( ILuaState lua )
    {
        int brotherType = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetBrotherAbilityArray( brotherType );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Three positional arguments map in order to brotherType, rareLevel and lvLevel; a script call
    /// GetBrotherMappingDataArray(2, 3, 10) reads 2, 3 and 10 from indices 1 to 3. All three are
    /// plain integers, so passing them in another order silently searches a different combination.
    /// </summary>
    static int _GetBrotherMappingDataArray( ILuaState lua )
    {
        int brotherType = lua.ToInteger(1);
        int rareLevel = lua.ToInteger(2);
        int lvLevel = lua.ToInteger(3);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetBrotherMappingDataArray( brotherType, rareLevel, lvLevel );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Looks up a monster by stage id and tags it MonsterData.
    /// </summary>
    static int _GetRebirthMonsterFromStageId( ILuaState lua )
    {
        int stageId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetRebirthMonsterFromStageId( stageId );

        CpLuaStackControl.PushInstance( lua, "MonsterData", ret );
 
        return 1;
    }
    /// <summary>
    /// Category comes first, evolution step second; together they select one MonsterData.
    /// </summary>
    static int _GetMonsterRecordWithCategoryAndEvolutionStep( ILuaState lua )
    {
        int category = lua.ToInteger(1);
        int evolutionStep = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterRecordWithCategoryAndEvolutionStep( category, evolutionStep );

        CpLuaStackControl.PushInstance( lua, "MonsterData", ret );
 
        return 1;
    }
    /// <summary>
    /// Lists all monster records in a category, or nil.
    /// </summary>
    static int _GetMonsterRecordsByCategoryArray( ILuaState lua )
    {
        int category = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterRecordsByCategoryArray( category );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Direct lookup by monster master id.
    /// </summary>
    static int _GetMonsterRecord( ILuaState lua )
    {
        int monsterMstId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterRecord( monsterMstId );

        CpLuaStackControl.PushInstance( lua, "MonsterData", ret );
 
        return 1;
    }
    /// <summary>
    /// Searches by material id rather than by monster id, yet pushes the same MonsterData tag as
    /// GetMonsterRecord.
    /// </summary>
    static int _GetMonsterRecordWithMaterial( ILuaState lua )
    {
        int materialMstId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterRecordWithMaterial( materialMstId );

        CpLuaStackControl.PushInstance( lua, "MonsterData", ret );
 
        return 1;
    }
    /// <summary>
    /// Tagged MonsterActionSkillData and keyed by the evolution action skill id read from argument
    /// 1.
    /// </summary>
    static int _GetMonsterActionSkillRecord( ILuaState lua )
    {
        int evolutionActionSkillMgId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterActionSkillRecord( evolutionActionSkillMgId );

        CpLuaStackControl.PushInstance( lua, "MonsterActionSkillData", ret );
 
        return 1;
    }
    /// <summary>
    /// Takes a dungeon id and pushes one stage record tagged WorldStageData.
    /// </summary>
    static int _GetWorldStageMasterByDungeonID( ILuaState lua )
    {
        int dungeonID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldStageMasterByDungeonID( dungeonID );

        CpLuaStackControl.PushInstance( lua, "WorldStageData", ret );
 
        return 1;
    }
    /// <summary>
    /// One area id, one WorldAreaData record.
    /// </summary>
    static int _GetWorldArea( ILuaState lua )
    {
        int areaId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldArea( areaId );

        CpLuaStackControl.PushInstance( lua, "WorldAreaData", ret );
 
        return 1;
    }
    /// <summary>
    /// Area id first, category second; the chunk items come back filtered by both, or nil.
    /// </summary>
    static int _GetWorldStageChunkItemByCategoryArray( ILuaState lua )
    {
        int areaId = lua.ToInteger(1);
        int category = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldStageChunkItemByCategoryArray( areaId, category );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Like the category variant but with only the area id, so it covers every category of that
    /// area.
    /// </summary>
    static int _GetWorldStageChunkItemArray( ILuaState lua )
    {
        int areaId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldStageChunkItemArray( areaId );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Dungeon id comes first and area id second, the reverse of
    /// GetWorldStageChunkItemByCategoryArray, which takes the area first.
    /// </summary>
    static int _GetWorldStageChunkReverseLookupArray( ILuaState lua )
    {
        int dungeonMgId = lua.ToInteger(1);
        int areaId = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldStageChunkReverseLookupArray( dungeonMgId, areaId );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Tagged MonsterChunkData and keyed by chunk id.
    /// </summary>
    static int _GetMonsterChunkRecord( ILuaState lua )
    {
        int chunkId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterChunkRecord( chunkId );

        CpLuaStackControl.PushInstance( lua, "MonsterChunkData", ret );
 
        return 1;
    }
    /// <summary>
    /// Lists the chunk collection data for a monster master id, or nil.
    /// </summary>
    static int _GetMonsterChunkCollectionDataArray( ILuaState lua )
    {
        int monsterMasterId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterChunkCollectionDataArray( monsterMasterId );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// The only wrapper that returns a bare number: the count goes straight to PushInteger, so no
    /// null handling is involved.
    /// </summary>
    static int _getMonsterChunkCount( ILuaState lua )
    {
        int monsterMasterId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.getMonsterChunkCount( monsterMasterId );

        lua.PushInteger(ret);
 
        return 1;
    }
    /// <summary>
    /// Keyed by an ability id read from argument 1, tagged AbilityData.
    /// </summary>
    static int _GetAbilityRecord( ILuaState lua )
    {
        int abilityMgId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetAbilityRecord( abilityMgId );

        CpLuaStackControl.PushInstance( lua, "AbilityData", ret );
 
        return 1;
    }
    /// <summary>
    /// Rank comes first and type second; the result shares the AbilityData tag with
    /// GetAbilityRecord.
    /// </summary>
    static int _GetSoulAbilityRecord( ILuaState lua )
    {
        int rank = lua.ToInteger(1);
        int type = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetSoulAbilityRecord( rank, type );

        CpLuaStackControl.PushInstance( lua, "AbilityData", ret );
 
        return 1;
    }
    /// <summary>
    /// Returns one AbilityGrowthData instance for the group id, not an array;
    /// GetAllAbilityGrowthRecordByGroupIdArray returns the whole group.
    /// </summary>
    static int _GetSoulAbilityData( ILuaState lua )
    {
        int group_id = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetSoulAbilityData( group_id );

        CpLuaStackControl.PushInstance( lua, "AbilityGrowthData", ret );
 
        return 1;
    }
    /// <summary>
    /// Every growth record of one group as an array, or nil.
    /// </summary>
    static int _GetAllAbilityGrowthRecordByGroupIdArray( ILuaState lua )
    {
        int groupId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetAllAbilityGrowthRecordByGroupIdArray( groupId );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Takes the group id and the current ability value, in that order, and pushes the single
    /// AbilityGrowthData the static method returns for them.
    /// </summary>
    static int _GetNextAbilityGrowthRecord( ILuaState lua )
    {
        int groupId = lua.ToInteger(1);
        int nowAbilityValue = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetNextAbilityGrowthRecord( groupId, nowAbilityValue );

        CpLuaStackControl.PushInstance( lua, "AbilityGrowthData", ret );
 
        return 1;
    }
    /// <summary>
    /// Looks up one AbilityData by search group id.
    /// </summary>
    static int _GetAbilityRecordBySearchGrpId( ILuaState lua )
    {
        int search_grp_Id = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetAbilityRecordBySearchGrpId( search_grp_Id );

        CpLuaStackControl.PushInstance( lua, "AbilityData", ret );
 
        return 1;
    }
    /// <summary>
    /// Keyed by material id and tagged MaterialData.
    /// </summary>
    static int _GetEvolutionMaterialRecord( ILuaState lua )
    {
        int materialId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetEvolutionMaterialRecord( materialId );

        CpLuaStackControl.PushInstance( lua, "MaterialData", ret );
 
        return 1;
    }
    /// <summary>
    /// Reads its key with ToString instead of ToInteger, so scripts pass a string label; the record
    /// is tagged MessageData.
    /// </summary>
    static int _GetMessageRecord( ILuaState lua )
    {
        string uniqueLabel = lua.ToString(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMessageRecord( uniqueLabel );

        CpLuaStackControl.PushInstance( lua, "MessageData", ret );
 
        return 1;
    }
    /// <summary>
    /// One integer kind selects a FountainData record.
    /// </summary>
    static int _GetFountainData( ILuaState lua )
    {
        int kind = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetFountainData( kind );

        CpLuaStackControl.PushInstance( lua, "FountainData", ret );
 
        return 1;
    }
    /// <summary>
    /// Banner lookup by general management id.
    /// </summary>
    static int _GetBannerDataByGeneralMngId( ILuaState lua )
    {
        int generalMngId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetBannerDataByGeneralMngId( generalMngId );

        CpLuaStackControl.PushInstance( lua, "BannerData", ret );
 
        return 1;
    }
    /// <summary>
    /// Banner lookup by type; shares the BannerData tag with the previous wrapper.
    /// </summary>
    static int _GetBannerDataByType( ILuaState lua )
    {
        int type = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetBannerDataByType( type );

        CpLuaStackControl.PushInstance( lua, "BannerData", ret );
 
        return 1;
    }
    /// <summary>
    /// Also keyed by a string label; the value comes back as a tagged ConstantNumberData instance,
    /// not as a bare Lua number.
    /// </summary>
    static int _GetConstantNumber( ILuaState lua )
    {
        string uniqueLabel = lua.ToString(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetConstantNumber( uniqueLabel );

        CpLuaStackControl.PushInstance( lua, "ConstantNumberData", ret );
 
        return 1;
    }
    /// <summary>
    /// Takes a stage id and tags the result WorldChallengeData.
    /// </summary>
    static int _GetStageChallengeData( ILuaState lua )
    {
        int stageId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetStageChallengeData( stageId );

        CpLuaStackControl.PushInstance( lua, "WorldChallengeData", ret );
 
        return 1;
    }
    /// <summary>
    /// One TipsData record by tips id.
    /// </summary>
    static int _GetTipsData( ILuaState lua )
    {
        int tipsMgId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetTipsData( tipsMgId );

        CpLuaStackControl.PushInstance( lua, "TipsData", ret );
 
        return 1;
    }
    /// <summary>
    /// The only wrapper that reads a boolean: ToBoolean follows Lua truthiness, so nil and false
    /// give false and any other value, including 0, gives true. Leaving out the fourth argument
    /// therefore passes false.
    /// </summary>
    static int _GetTipsListArray( ILuaState lua )
    {
        int worldId = lua.ToInteger(1);
        int areaId = lua.ToInteger(2);
        int stageId = lua.ToInteger(3);
        bool isGreenHorn = lua.ToBoolean(4);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetTipsListArray( worldId, areaId, stageId, isGreenHorn );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Pushes one TipsData for a world and area, while GetTipsListArray also takes the stage and
    /// the flag and returns a list.
    /// </summary>
    static int _GetTipsStageData( ILuaState lua )
    {
        int worldId = lua.ToInteger(1);
        int areaId = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetTipsStageData( worldId, areaId );

        CpLuaStackControl.PushInstance( lua, "TipsData", ret );
 
        return 1;
    }
    /// <summary>
    /// No arguments; returns every world advice result as an array, or nil.
    /// </summary>
    static int _GetWorldAdviceResultALLArray( ILuaState lua )
    {
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldAdviceResultALLArray();
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// A single WorldAdviceResultData by its id.
    /// </summary>
    static int _GetWorldAdviceResultData( ILuaState lua )
    {
        int worldAdviceResultId = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetWorldAdviceResultData( worldAdviceResultId );

        CpLuaStackControl.PushInstance( lua, "WorldAdviceResultData", ret );
 
        return 1;
    }
    /// <summary>
    /// Tagged MonsterSoulPieceData and keyed by monster master id.
    /// </summary>
    static int _GetMonsterSeed( ILuaState lua )
    {
        int monsterMasterID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterSeed( monsterMasterID );

        CpLuaStackControl.PushInstance( lua, "MonsterSoulPieceData", ret );
 
        return 1;
    }
    /// <summary>
    /// Unlike the array wrappers, the result is pushed with PushTable and without a preceding null
    /// test, so what scripts receive for a missing group is whatever PushTable produces for it.
    /// </summary>
    static int _GetSeedGroupTable( ILuaState lua )
    {
        int seedID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetSeedGroupTable( seedID );
        
        CpLuaStackControl.PushTable( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Seed id comes first and seed level second; the matching entries come back as an array, or
    /// nil.
    /// </summary>
    static int _GetSeedGroupForMonsterArray( ILuaState lua )
    {
        int seedID = lua.ToInteger(1);
        int seedLv = lua.ToInteger(2);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetSeedGroupForMonsterArray( seedID, seedLv );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Tagged MonsterEvolutionPieceData and keyed by monster master id.
    /// </summary>
    static int _GetMonsterStone( ILuaState lua )
    {
        int monsterMasterID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterStone( monsterMasterID );

        CpLuaStackControl.PushInstance( lua, "MonsterEvolutionPieceData", ret );
 
        return 1;
    }
    /// <summary>
    /// The single integer argument is forwarded as the only parameter; the result is an array, or
    /// nil.
    /// </summary>
    static int _GetStoneGroupForMaterialArray( ILuaState lua )
    {
        int seedID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetStoneGroupForMaterialArray( seedID );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// Runs a load on the C# side and gives nothing back; the stack is still cleared, discarding
    /// any arguments.
    /// </summary>
    static int _LoadMonsterGrepMaster( ILuaState lua )
    {
        lua.SetTop(0);
     
        MasterDataAssets.LoadMonsterGrepMaster(  );
 
        // Returning 0 rather than 1 tells Lua the call yields no values.
        return 0;
    }
    /// <summary>
    /// Keyed by soul berry id and tagged MonsterSoulBerryData.
    /// </summary>
    static int _GetMonsterBerry( ILuaState lua )
    {
        int soulBerryID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetMonsterBerry( soulBerryID );

        CpLuaStackControl.PushInstance( lua, "MonsterSoulBerryData", ret );
 
        return 1;
    }
    /// <summary>
    /// Lists the berry group for a soul berry id, or nil.
    /// </summary>
    static int _GetBerryGroupArray( ILuaState lua )
    {
        int monsterSoulBerryID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetBerryGroupArray( monsterSoulBerryID );
        if ( ret == null ) { lua.PushNil(); return 1; }
        
        CpLuaStackControl.PushArray( lua, ret );
 
        return 1;
    }
    /// <summary>
    /// One ArtifactData record by artifact id.
    /// </summary>
    static int _GetArtifact( ILuaState lua )
    {
        int artifactID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetArtifact( artifactID );

        CpLuaStackControl.PushInstance( lua, "ArtifactData", ret );
 
        return 1;
    }
    /// <summary>
    /// Three integers in order, event boss id, type and difficulty; a call with (5, 1, 2) reads 5,
    /// 1 and 2 from indices 1 to 3. The stage comes back tagged WorldStageData, the same tag as
    /// GetWorldStageMasterByDungeonID.
    /// </summary>
    static int _GetStageIdFromBossIdAndTypeAndDifficulty( ILuaState lua )
    {
        int eventBossID = lua.ToInteger(1);
        int Type = lua.ToInteger(2);
        int difficult = lua.ToInteger(3);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetStageIdFromBossIdAndTypeAndDifficulty( eventBossID, Type, difficult );

        CpLuaStackControl.PushInstance( lua, "WorldStageData", ret );
 
        return 1;
    }
    /// <summary>
    /// Keyed by item master id and tagged ItemData.
    /// </summary>
    static int _GetItemData( ILuaState lua )
    {
        int itemMasterID = lua.ToInteger(1);
        lua.SetTop(0);
     
        var ret = MasterDataAssets.GetItemData( itemMasterID );

        CpLuaStackControl.PushInstance( lua, "ItemData", ret );
 
        return 1;
    }
}
