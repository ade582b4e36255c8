/*
 * Fills a detail panel for one reward or item, picked by which key the caller puts in the
 * dictionary passed to Initialize. Initialize tests the keys in a fixed else-if order, so only the
 * first match renders; each branch loads an icon widget, parents it under one of the serialized
 * boxes and picks a title and description. DropItem entries go through InitDataSource, which
 * switches on the drop type. Monster, chunk and material drops call BuildMonsterDescription, which
 * swaps to the monster panel, stores baseMMD and evoMMD, and then LoadMonsterImage sets textures
 * at once or after an asset bundle request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetItemListDetail : UICommonWidget
{
  //---------------------外部参数设置--------------------------------
  
  private DropItem DataSource = null;
  
  //----------------------------------------------------------------
  
  //------------------------UI控件------------------------------
  [SerializeField] private GameObject m_monsterBox = null;
  [SerializeField] private GameObject m_materialBox = null;
  [SerializeField] private GameObject m_stoneIconBox = null;
  [SerializeField] private GameObject m_seedIconBox = null;
  [SerializeField] private GameObject m_itemIconBox = null;
  [SerializeField] private GameObject m_chunkBox = null;
  [SerializeField] private GameObject m_artifactBox = null;
  [SerializeField] private GameObject m_weaponBox = null;
  [SerializeField] private UILabel m_lableLvMax = null;
  [SerializeField] private GameObject m_itemDescription = null;
  [SerializeField] private GameObject m_monsterDescription = null;
  [SerializeField] private List<GameObject> Stars = null;
  //-------------------------------------------------------
  
  //---------------------数据参数-----------------------------
  monsterMasterData baseMMD = null;
  /// <summary>
  /// Last evolution of baseMMD, filled only for the MONSTER category; a non-null value makes
  /// LoadMonsterImage fetch a second image.
  /// </summary>
  monsterMasterData evoMMD = null;
  //----------------------------------------------------------
  
  //;--------------------函数------------------------
  public WidgetItemListDetail() {}
  
  public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
  {
    base.Initialize(data,cb);
    // The item panel is the default layout; BuildMonsterDescription reverses these two flags when
    // a monster is described.
    m_monsterDescription.SetActive(false);
    m_itemDescription.SetActive(true);
    string itemName = string.Empty;
    string itemDescription = string.Empty;
    // Keys are tested in this order, so if several are present only the first matching branch
    // runs; the "UpdateDescription" override below still applies afterwards.
    if(data.ContainsKey("DropItem"))
    {
      DataSource = (DropItem)(data["DropItem"]);
      InitDataSource();
    }
    else if(data.ContainsKey("userSeedData")||data.ContainsKey("SeedMaster"))
    {
      MonsterSoulPieceTable.MonsterSoulPieceData data1 = null;
      Dictionary<string, object> dic = new Dictionary<string, object>();
      // The user record wins over the master record: the icon widget gets it under "SeedData" and
      // the master row is looked up from its SeedID; otherwise the master row itself is passed
      // under "SeedMaster".
      if(data.ContainsKey("userSeedData")&&data["userSeedData"]!=null)
      {
        userSeedData userSeedData = (userSeedData)data["userSeedData"];
        dic.Add("SeedData", userSeedData);
        data1 = MasterDataAssets.GetMonsterSeed(userSeedData.SeedID);
      }
      else
      {
        data1 = (data["SeedMaster"] as MonsterSoulPieceTable.MonsterSoulPieceData);
        dic.Add("SeedMaster", data1);
      }
      // The icon widget is created by UIManager and attached under m_seedIconBox without being
      // instantiated a second time.
      GameObject seedObj = UIManager.LoadCommonWidget("WidgetSeedIcon", dic).gameObject;
      NGUITools.AddChildWithoutInstantiate(m_seedIconBox, seedObj);
      itemName = data1.Name;
      // All seeds share one localized description, while berries below use the text of their own
      // master row.
      itemDescription = UIManager.LocalizeKey("SEED_DESC");
    }
    else if(data.ContainsKey("userBerryData")||data.ContainsKey("BerryMaster"))
    { 
      MonsterSoulBerryTable.MonsterSoulBerryData data1 = null;
      Dictionary<string, object> dic = new Dictionary<string, object>();
      if(data.ContainsKey("userBerryData")&& data["userBerryData"]!=null)
      {
        userBerryData userBerryData = (userBerryData)data["userBerryData"];
        dic.Add("userBerryData", userBerryData);
        data1 = MasterDataAssets.GetMonsterBerry(userBerryData.BerryID);
      }
      else
      {
        data1 = (data["BerryMaster"] as MonsterSoulBerryTable.MonsterSoulBerryData);
        // The master row goes under "berryData", the same key InitDataSource uses for SOUL_BERRY
        // drops.
        dic.Add("berryData", data1);
      }
      // Berries reuse the seed icon widget and the seed box.
      GameObject seedObj = UIManager.LoadCommonWidget("WidgetSeedIcon", dic).gameObject;
      NGUITools.AddChildWithoutInstantiate(m_seedIconBox, seedObj);
      itemName = data1.Name;
      itemDescription = data1.Description;
    }
    else if(data.ContainsKey("userStoneData")||data.ContainsKey("StoneMaster"))
    {
      MonsterEvolutionPieceTable.MonsterEvolutionPieceData data1 = null;
      Dictionary<string, object> dic = new Dictionary<string, object>();
      if(data.ContainsKey("userStoneData")&&data["userStoneData"]!=null)
      {
        userStoneData userStoneData = (userStoneData)data["userStoneData"];
        dic.Add("StoneData", userStoneData);
        data1 = MasterDataAssets.GetMonsterStone(userStoneData.StoneID);
      }
      else
      {
        data1 = (data["StoneMaster"] as MonsterEvolutionPieceTable.MonsterEvolutionPieceData);
        dic.Add("StoneMaster", data1);
      }
      GameObject stoneObj = UIManager.LoadCommonWidget("WidgetStoneIcon", dic).gameObject;
      NGUITools.AddChildWithoutInstantiate(m_stoneIconBox, stoneObj);
      itemName = data1.Name;
      itemDescription = UIManager.LocalizeKey("STONE_DESC");
    }
    else if(data.ContainsKey("ItemId"))
    {
      // The quantity defaults to 1 when "ItemGetNum" is absent.
      int num = 1;
      if(data.ContainsKey("ItemGetNum"))
      {
        num = (int)(data["ItemGetNum"]);
      }
      // InitWithItem writes the description label itself and leaves itemName empty, so the title
      // keeps its prefab text.
      InitWithItem((int)(data["ItemId"]), num);
    }
    else if(data.ContainsKey("artifactId"))
    {
      // The artifact level is forwarded only when given. This branch sets no name or description,
      // so both labels keep their prefab text unless "UpdateDescription" is supplied.
      Dictionary<string, object> dic = new Dictionary<string, object>();
      dic.Add("artifactId", data["artifactId"]);

      if(data.ContainsKey("artifactLv"))
      {
        dic.Add("artifactLv", data["artifactLv"]);
      }
      GameObject artifactObj = UIManager.LoadCommonWidget("WidgetArtifactDescription", dic).gameObject;
      NGUITools.AddChildWithoutInstantiate(m_artifactBox, artifactObj);
    }
    else if(data.ContainsKey("weaponId"))
    {
      // A missing "weaponId" or "weaponSoul" falls back to 0 through GetData.
      int weaponId = UIUtil.GetData<int>(data, "weaponId", 0);
      int weaponSoul = UIUtil.GetData<int>(data, "weaponSoul", 0);
      // The growth record is chosen by weapon id and soul value, and its own WpnId and Soul are
      // what the icon receives.
      WeaponGrowthMasterCache weaponMaster = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(weaponId, weaponSoul);

      Dictionary<string, object> dic = new Dictionary<string, object>();
      dic.Add("weaponId", weaponMaster.WpnId);
      dic.Add("soul", weaponMaster.Soul);

      GameObject weaponObj = UIManager.LoadCommonWidget("WidgetWeaponIcon", dic).gameObject;
      NGUITools.AddChildWithoutInstantiate(m_itemIconBox, weaponObj);

      itemDescription = weaponMaster.SkillMaster.Description;
    }

    // This text replaces whatever description an earlier branch produced, including branches that
    // produced none.
    if(data.ContainsKey("UpdateDescription"))
    {
      itemDescription = (string)(data["UpdateDescription"]);
    }

    // Empty strings skip the label writes, so the prefab text stays visible.
    if(itemName.Length>0)
    {
      m_itemDescription.transform.FindChild("ItemTitle").transform.GetComponent<UILabel>().text = UIUtil.ReplaceLine(itemName);
    }

    if(itemDescription.Length > 0)
    {
      m_itemDescription.transform.FindChild("ItemDescription").transform.GetComponent<UILabel>().text = UIUtil.ReplaceLine(itemDescription);
    }

  }

  /// <summary>
  /// Switches to the monster layout and fills name, skill, attributes, tribe, subtitle, image and
  /// rarity stars for monsterId; category chooses both the skill source and the subtitle key.
  /// </summary>
  private void BuildMonsterDescription(int monsterId, AssetData.CATEGORY category)
  {
    // Cleared first so that only the MONSTER category leaves an evolution for LoadMonsterImage to
    // load.
    evoMMD = null;
    m_monsterDescription.SetActive(true);
    m_itemDescription.SetActive(false);
    baseMMD = masterDataManager.Instance.getMonsterMasterData(monsterId);

    // An unknown id logs and returns after the panel switch, so the item panel stays hidden and
    // the monster fields keep their prefab contents.
    if(baseMMD == null)
    {
      Debug.LogError("monsterId:" + monsterId + " baseMMD is null");
      return;
    }

    m_monsterDescription.transform.FindChild("MonsterName").FindChild("L_MonsterName").transform.GetComponent<UILabel>().text = baseMMD.MonsterName;
    
    int abilityId = 0;
    // For material drops the skill id comes from MonsterManager using the monster's
    // EvolutionBeforeID, not from its own ActionSkillId.
    if(category == AssetData.CATEGORY.MATERIAL)
    {
      abilityId = Singleton<MonsterManager>.Instance.GetSkillListEvoAfterLearnLast(baseMMD.EvolutionBeforeID);
    }
    else
    {
      abilityId = baseMMD.ActionSkillId;
    }
    actionSkillMasterData actionSkillMaster = masterDataManager.Instance.getActionSkillMasterData(abilityId);
    // Without a skill master row the skill name and description labels are left unchanged.
    if(actionSkillMaster != null)
    {
      m_monsterDescription.transform.FindChild("MonsterName").FindChild("L_Skill_Name").transform.GetComponent<UILabel>().text = actionSkillMaster.SkillName;
      m_monsterDescription.transform.FindChild("MonsterName").FindChild("L_Skill_Desc").transform.GetComponent<UILabel>().text = actionSkillMaster.SkillDescription;
    }
    UISprite attributeSprite = m_monsterDescription.transform.FindChild("MonsterName").FindChild("MonsterAttribute").transform.GetComponent<UISprite>();
    UISprite subAttributeSprite = m_monsterDescription.transform.FindChild("MonsterName").FindChild("MonsterSubAttribute").transform.GetComponent<UISprite>();
    MonsterManager.SetAttributeSprite(baseMMD.Attribute,attributeSprite,baseMMD.AttributeSub,subAttributeSprite);
    
    UITexture tribeTexture = m_monsterDescription.transform.FindChild("MonsterName").FindChild("Tribe").transform.GetComponent<UITexture>();
    MonsterManager.SetTribeTexture(baseMMD.Tribe,tribeTexture);
    switch(category)
    {
      case AssetData.CATEGORY.MATERIAL:
        m_monsterDescription.transform.FindChild("DropItemSubDescription").transform.GetComponent<UILabel>().text = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_PLATE");
        break;
      case AssetData.CATEGORY.MONSTER_CHUNK:
        m_monsterDescription.transform.FindChild("DropItemSubDescription").transform.GetComponent<UILabel>().text = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_PIECE");
        break;
      case AssetData.CATEGORY.MONSTER:
        // Only monster drops resolve the last evolution; setting evoMMD here is what triggers the
        // second image in LoadMonsterImage.
        int evoId = MonsterManager.GetLastEvolutionMonsterId(baseMMD.MonsterId);
        evoMMD = masterDataManager.Instance.getMonsterMasterData(evoId);
        m_monsterDescription.transform.FindChild("DropItemSubDescription").transform.GetComponent<UILabel>().text = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_MONSTER");
        break;
      default:
        break;
    }

    // Must run after evoMMD is assigned in the switch, or the evolution image is never requested.
    LoadMonsterImage();

    // Stars light from index 0 up to the rarity: Rare 3 with five stars activates indices 0 to 2
    // and hides 3 and 4, and a rarity above the star count lights them all.
    int star = baseMMD.Rare;
    for(int i=0;i<Stars.Count;i++)
    {
      Stars[i].SetActive(i<star);
    }
  }

  /// <summary>
  /// Handles the base monster and then the evolution independently. When the image already exists
  /// it calls the success method directly; otherwise it asks APIAgent for the monster asset bundle,
  /// passing callbacks by method name, so those names must keep matching the methods below.
  /// </summary>
  private void LoadMonsterImage()
  {
    if(baseMMD != null)
    {
      // "D4" zero-pads the id to four digits, so id 12 gives "Images/QuestMonster/monster_0012".
      string path = "Images/QuestMonster/monster_" + baseMMD.MonsterId.ToString("D4");
      if(AssetManager.IsImageExists(path))
      {
        this.BaseSuccess();
      }
      else
      {
        List<int> monsters = new List<int>();
        monsters.Add(baseMMD.MonsterId);
        APIAccessParameter param = new APIAccessParameter();
        param.m_naMonsterIdsForConsume = monsters.ToArray();
        APIAgent.Instance.Access(
          APIAccessId.ID.MONSTER_ASSETBUNDLE,
          this,
          "BaseSuccess",
          "BaseFail",
          param,
          false);
      }
    }
    
    // This does not wait for the base request, so both downloads can be in flight at once.
    if(evoMMD != null)
    {
      string path = "Images/QuestMonster/monster_" + evoMMD.MonsterId.ToString("D4");
      if(AssetManager.IsImageExists(path))
      {
        this.EvoSuccess();
      }
      else
      {
        List<int> monsters = new List<int>();
        monsters.Add(evoMMD.MonsterId);
        APIAccessParameter param = new APIAccessParameter();
        param.m_naMonsterIdsForConsume = monsters.ToArray();
        APIAgent.Instance.Access(
          APIAccessId.ID.MONSTER_ASSETBUNDLE,
          this,
          "EvoSuccess",
          "EvoFail",
          param,
          false);
      }
    }
  }
  
  /// <summary>
  /// The evolution image goes into the description panel's "Monster" texture, and only for monster
  /// drops.
  /// </summary>
  private void EvoSuccess()
  {
    if(DataSource.Type == DropItem.DROPTYPE.MONSTER)
    {
      UITexture tb = m_monsterDescription.transform.FindChild("Monster").transform.GetComponent<UITexture>();
      MonsterManager.SetMonsterTexture(evoMMD.MonsterId,tb);
    }
  }
  
  /// <summary>
  /// For monster drops the base image fills m_monsterBox, leaving the description "Monster" texture
  /// for the evolution; for chunk and material drops the base image goes into that description
  /// texture instead.
  /// </summary>
  private void BaseSuccess()
  {
    if(DataSource.Type == DropItem.DROPTYPE.MONSTER)
    {
      UITexture tb = m_monsterBox.transform.GetComponent<UITexture>();
      MonsterManager.SetMonsterTexture(baseMMD.MonsterId,tb);
    }
    else
    {
      UITexture tb = m_monsterDescription.transform.FindChild("Monster").transform.GetComponent<UITexture>();
      MonsterManager.SetMonsterTexture(baseMMD.MonsterId,tb);
    }
  }
  
  /// <summary>
  /// Called by name from the APIAgent request in LoadMonsterImage, so it must keep this exact name.
  /// </summary>
  private void EvoFail()
  {
  }
  
  private void BaseFail()
  {
  }
  
  /// <summary>
  /// Renders DataSource by its Type: it sets the title from Info, builds the icon widget under the
  /// matching box and picks a description. Chunk, material and monster drops hand off to
  /// BuildMonsterDescription, which hides the item panel.
  /// </summary>
  private void InitDataSource()
  {
    // The title is written before the switch, so even NONE and unknown types get it.
    m_itemDescription.transform.FindChild("ItemTitle").transform.GetComponent<UILabel>().text = DataSource.Info;
    string itemDescription = string.Empty;
    Dictionary<string,object> dic = new Dictionary<string,object>();
    GameObject itemObj = null;
    switch(DataSource.Type)
    {
      case DropItem.DROPTYPE.MANA:
        dic.Add("DropItem", DataSource);
        dic.Add("IsUseText", false);
        itemObj = UIManager.LoadCommonWidget("DropItemObject", dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);
        itemDescription = UIManager.LocalizeKey("MANA_DESC");
        break;
      case DropItem.DROPTYPE.CRYSTAL:
        dic.Add("DropItem", DataSource);
        dic.Add("IsUseText", false);
        itemObj = UIManager.LoadCommonWidget("DropItemObject", dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);
        itemDescription = UIManager.LocalizeKey("CRYSTAL_DESC");
        break;
      case DropItem.DROPTYPE.TREASURE:
        dic.Add("DropItem", DataSource);
        dic.Add("IsUseText", false);
        itemObj = UIManager.LoadCommonWidget("DropItemObject", dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);
        itemDescription = UIManager.LocalizeKey("TREASURE_ITEM_DESC");
        break;
      case DropItem.DROPTYPE.ARENA_COIN:
      // Arena coins share the item path, and both read their description from the item master row
      // keyed by IconID.
      case DropItem.DROPTYPE.ITEM:
        dic.Add("DropItem", DataSource);
        dic.Add("IsUseText", false);
        itemObj = UIManager.LoadCommonWidget("DropItemObject", dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);
        ItemTable.ItemData itemData = MasterDataAssets.GetItemData(DataSource.IconID);
        itemDescription = itemData.Description;
        break;
      case DropItem.DROPTYPE.CHUNK:
        // The piece type is Evolution when the monster's chunk count is exactly 6 and Trans for
        // any other count.
        dic.Add("Type", ((MasterDataAssets.getMonsterChunkCount(DataSource.ChunkData.MonsterId) == 6) ? WidgetMonsterPiece.PIECETYPE.Evolution : WidgetMonsterPiece.PIECETYPE.Trans));
        dic.Add("Unique", true);
        dic.Add("UniqueID", DataSource.ChunkData.SortId);
        dic.Add("MonsterID", DataSource.ChunkData.MonsterId);
        itemObj = UIManager.LoadCommonWidget("WidgetMonsterPiece",dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_chunkBox, itemObj);
        BuildMonsterDescription(DataSource.ChunkData.MonsterId, AssetData.CATEGORY.MONSTER_CHUNK);
        break;
      case DropItem.DROPTYPE.MATERIAL:
        dic.Add("DropItem", DataSource);
        dic.Add("IsUseText", false);
        itemObj = UIManager.LoadCommonWidget("DropItemObject", dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_materialBox, itemObj);
        // IconID resolves the material's monster, and the monster described is the entry in the
        // same category one evolution step higher, so step 2 leads to the step 3 entry.
        monsterMasterData baseMonster = masterDataManager.Instance.getMaterialMonsterMasterData(DataSource.IconID);
        monsterMasterData materialMonster = masterDataManager.Instance.getEvolutionMonsterMasterData(baseMonster.MonsterCategoryId,baseMonster.EvolutionStep+1);
        BuildMonsterDescription(materialMonster.MonsterId, AssetData.CATEGORY.MATERIAL);
        break;
      case DropItem.DROPTYPE.MATERIAL_CHUNK:
        dic.Add("StoneMaster",DataSource.MaterialStone);
        itemObj = UIManager.LoadCommonWidget("WidgetStoneIcon",dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_stoneIconBox, itemObj);
        itemDescription = UIManager.LocalizeKey("STONE_DESC");
        break;
      case DropItem.DROPTYPE.SOUL_SEED:
        dic.Add("SeedMaster",DataSource.SoulSeed);
        itemObj = UIManager.LoadCommonWidget("WidgetSeedIcon",dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_stoneIconBox, itemObj);
        itemDescription = UIManager.LocalizeKey("SEED_DESC");
        break;
      case DropItem.DROPTYPE.SOUL_BERRY:
        dic.Add("berryData",DataSource.SoulBerry);
        itemObj = UIManager.LoadCommonWidget("WidgetSeedIcon",dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_stoneIconBox, itemObj);
        itemDescription = DataSource.SoulBerry.Description;
        break;
      case DropItem.DROPTYPE.MONSTER:
        BuildMonsterDescription(DataSource.IconID, AssetData.CATEGORY.MONSTER);
        break;
      case DropItem.DROPTYPE.TITLE:
        dic.Add("DropItem", DataSource);
        dic.Add("IsUseText", false);
        itemObj = UIManager.LoadCommonWidget("DropItemObject", dic).gameObject;
        NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);
        TitleTable.TitleData titleData = MasterDataAssets.GetTitleById(DataSource.IconID);
        itemDescription = titleData.Description;
        break;
      case DropItem.DROPTYPE.ARTIFACT:
      {
        // The description is computed at the artifact's maximum level, and the max-level label is
        // shown. A missing master row only logs, leaving icon, label and description empty.
        ArtifactMasterCache artifactMaster = Singleton<ArtifactManager>.Instance.GetArtifactMaster(DataSource.IconID);
        if(artifactMaster != null)
        {
          dic.Add("artifactId", artifactMaster.AfId);
          dic.Add("viewBf", 1);
          itemObj = UIManager.LoadCommonWidget("WidgetArtifactIcon", dic).gameObject;
          NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);

          itemDescription = CalcArtifact.LevelEffectValueDescription(artifactMaster.AfId, artifactMaster.MaxLevel);

          m_lableLvMax.gameObject.SetActive(true);
          m_lableLvMax.text = UIUtil.Format(UIManager.LocalizeKey("ARTIFACT_APPEAR_LIST_MAX_LEVEL"), artifactMaster.MaxLevel);
        }
        else
        {
          Debug.LogError("No artifact master found for id: " + DataSource.IconID);
        }
        break;
      }
      case DropItem.DROPTYPE.WEAPON:
      {
        // The first growth record for the weapon id supplies the icon and the skill description.
        WeaponGrowthMasterCache weaponMaster = Singleton<WeaponManager>.Instance.GetWeaponGrowthMasterFirst(DataSource.IconID);
        if(weaponMaster != null)
        {
          dic.Add("weaponId", weaponMaster.WpnId);
          dic.Add("soul", weaponMaster.Soul);
          itemObj = UIManager.LoadCommonWidget("WidgetWeaponIcon", dic).gameObject;
          NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObj);

          itemDescription = weaponMaster.SkillMaster.Description;
        }
        else
        {
          Debug.LogError("No growth master found for id: " + DataSource.IconID);
        }
        break;
      }
      case DropItem.DROPTYPE.NONE:
        break;
      default:
        break;
    }

    // Chunk, material, monster and NONE drops leave itemDescription empty, so the label keeps its
    // prefab text.
    if(itemDescription.Length > 0)
    {
      m_itemDescription.transform.FindChild("ItemDescription").transform.GetComponent<UILabel>().text = UIUtil.ReplaceLine(itemDescription);
    }
  }

  /// <summary>
  /// Opens the base monster infomation.
  /// </summary>
  public void OpenBaseMonsterInformation()
  {
    // The modal gets the last evolution of baseMMD, not baseMMD itself; nothing opens until a
    // monster description has been built.
    if(baseMMD != null)
    {
      int evoId = MonsterManager.GetLastEvolutionMonsterId(baseMMD.MonsterId);
      Dictionary<string, object> parameters = new Dictionary<string, object>();
      parameters.Add("MonsterId", evoId);
      parameters.Add("auraOff", false);
      UIManager.ShowModal("ModalMonsterInformation", parameters, null, false);
    }
  }
  
  /// <summary>
  /// Inits the with item.
  /// </summary>
  /// <param name="itemId">Item identifier.(only MasterData.ItemMaster)</param>
  private void InitWithItem(int itemId, int num)
  {
    // Wraps the item id in a new ITEM DropItem so the same DropItemObject widget renders it as for
    // real drops. The description is written directly and the title is left unchanged.
    ItemTable.ItemData itemMaster = MasterDataAssets.GetItemData(itemId);
    DropItem dropItem = new DropItem();
    dropItem.Type = DropItem.DROPTYPE.ITEM;
    dropItem.Num = num;
    dropItem.IconID = itemId;
    Dictionary<string,object> parameter = new Dictionary<string,object>();
    parameter.Add("DropItem", dropItem);
    parameter.Add("IsUseText", false);
    GameObject itemObject = UIManager.LoadCommonWidget("DropItemObject", parameter).gameObject;
    NGUITools.AddChildWithoutInstantiate(m_itemIconBox, itemObject);
    m_itemDescription.transform.FindChild( "ItemDescription").transform.GetComponent<UILabel>().text = UIUtil.ReplaceLine(itemMaster.Description);
  }
}
