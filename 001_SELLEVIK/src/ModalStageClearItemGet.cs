/*
 * Shows one obtained reward in a modal: it activates the icon slot for the reward's asset
 * category, fills it from master data and writes the name, or the name with a count, into the get
 * text. Initialize runs first and reads options from the data dictionary, such as a small title,
 * the treasure flag, the sound effect and confetti. Callers then use InitDropItem, which can also
 * set up a "go to" button, or InitGetItem, which takes a ResultItem and picks the treasure box
 * sprites from its prize category. SetUpButton stores the button's target in m_WhereToGo, and
 * OnTapGoToAnywhere reads it when the button is tapped. A monster image that is not stored locally
 * is requested through the API, and the callback draws it using the id and texture saved in
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 取得アイテム演出モーダルウィンドウ
/// </summary>
public class ModalStageClearItemGet : UIWindow {

	/// <summary>
	/// Child paths under this window's transform, passed to FindChild. Each one names an icon slot
	/// that is switched on only for the categories that use it.
	/// </summary>
	private const string m_crystalPath = "wrap/ItemIcon/CrystalIcon";
	private const string m_manaPath = "wrap/ItemIcon/ManaIcon";
	private const string m_materialPath = "wrap/ItemIcon/MaterialTexture";
	private const string m_monsterPath = "wrap/ItemIcon/MonsterTexture";
  private const string m_itemPath = "wrap/ItemIcon/ItemTexture";
  private const string m_chunkPath = "wrap/ItemIcon/ChunkTexture";
  private const string m_seedSpritePath = "wrap/ItemIcon/WidgetSeedIcon/SeedTexture";
  private const string m_seedAttributePath = "wrap/ItemIcon/WidgetSeedIcon/ElementTexture";
  private const string m_seedTribePath = "wrap/ItemIcon/WidgetSeedIcon/TribeTexture";
  private const string m_berrySoulPath = "wrap/ItemIcon/WidgetSeedIcon/SoulAddNum";
  private const string m_stoneSpritePath = "wrap/ItemIcon/WidgetStoneIcon/StoneTexture";
  private const string m_stoneSpeciesPath = "wrap/ItemIcon/WidgetStoneIcon/SpeciesTexture";
	private const string m_TreasureBoxClosedSpritePath = "wrap/TreasureBox";
	private const string m_TreasureBoxOpenSpritePath = "wrap/TreasureBoxOpen";
	private const string m_CrownPath = "wrap/ItemIcon/Crown";
  // アーティファクト
  private const string m_Artifact = "wrap/ItemIcon/ArtifactIcon";
  // アーティファクトテキスト
  private const string m_ArtifactGetText = "wrap/getTextArtifact";

  // 武器
  private const string m_weaponPath = "wrap/ItemIcon/WeaponTexture";

	/// <summary>
	/// Sprite names for the closed and open treasure box. The Ex variants are used by
	/// InitTreasureBoxTexture for the SPECIAL, REQUIREMENT_REWARD and ARENA_WITH_PLAYER prize
	/// categories, and the plain names for every other category.
	/// </summary>
	private const string m_TreasureBoxOpenSpriteName = "Foooter_gnavi_mission_empty";
	private const string m_TreasureBoxOpenSpriteNameEx = "Foooter_gnavi_mission_empty_special";
	private const string m_TreasureBoxClosedSpriteName = "Foooter_gnavi_mission_close";
	private const string m_TreasureBoxClosedSpriteNameEx = "Foooter_gnavi_mission_close_special";

	// さらに遊ぶボタン表示の場合は、下記を記述

	private enum WhereToGo {
		/// <summary>
		/// NONE means no "go to" button. SetUpButton hides the button for NONE through its default
		/// case.
		/// </summary>
		NONE,

		GOTO_GACHA,
		GOTO_SOUL_GATE,
		GOTO_TRADE,
		GOTO_EVOLVE,
	}

	/// <summary>
	/// Set up by SetUpButton. The button's ButtonValue receives the trade type and the label
	/// receives the localized destination text.
	/// </summary>
	[SerializeField] private UILabel m_GoToLabel;
	[SerializeField] private GameObject m_GoToButton;

	/// <summary>
	/// Written only by SetUpButton and read by OnTapGoToAnywhere. If no button was set up it stays
	/// NONE, and a tap then only hides the window.
	/// </summary>
	private WhereToGo m_WhereToGo = WhereToGo.NONE;

	/// <summary>
	/// Shows the reward name, or the name and count through the RESULT_GET_BODY format. Most writes
	/// check it for null first.
	/// </summary>
	[SerializeField] private UILabel getText;
	[SerializeField] private UILabel m_titleText;
	[SerializeField] private UILabel m_subTitleText;
	[SerializeField] private UILabel m_smallTitleText;
	[SerializeField] private GameObject m_confettiObject;

	[SerializeField] private Animator anim;

	/// <summary>
	/// Title band belts: an even BandId uses the EVEN belt and an odd BandId uses the ODD belt.
	/// </summary>
	[SerializeField] private GameObject m_Belt_ODD;
	[SerializeField] private GameObject m_Belt_EVEN;

	/// <summary>
	/// Saved by LoadMonsterImage so that MonsterSuccess can draw into the same texture once the
	/// asset request completes. Only the most recent request is kept.
	/// </summary>
	private int _monsterId;
	private UITexture _texture;
	/// <summary>
	/// Defaults to true unless the "IsTreasure" key overrides it. When it is false, InitDropItem
	/// plays the get sound effect at once. The value also drives the animator's IsTreasure bool.
	/// </summary>
	private bool isTreasure = true;

	/// <summary>
	/// Default get sound. The "SoundEffect" data key can replace it.
	/// </summary>
	private GameSoundManager._SOUND_SE m_soundEffect = GameSoundManager._SOUND_SE._SOUND_SE_RESULT_TREASURE_LIST;
	
	/// <summary>
	/// Initialize must run before InitDropItem or InitGetItem. It hides the crystal, mana,
	/// material, monster, item, artifact and weapon slots, so those init methods only need to
	/// switch on the slot they use.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		transform.FindChild(m_crystalPath).gameObject.SetActive(false);
		transform.FindChild(m_manaPath).gameObject.SetActive(false);
		transform.FindChild(m_materialPath).gameObject.SetActive(false);
		transform.FindChild(m_monsterPath).gameObject.SetActive(false);
    transform.FindChild(m_itemPath).gameObject.SetActive(false);
    transform.FindChild(m_Artifact).gameObject.SetActive(false);
    transform.FindChild(m_weaponPath).gameObject.SetActive(false);

		if(data.ContainsKey("SmallTitle"))
		{
			// A small title replaces the main title, which is cleared so the two texts are not
			// both shown.
			m_smallTitleText.text = (string)data["SmallTitle"];
			m_titleText.text = string.Empty;
			m_smallTitleText.gameObject.SetActive(true);
		}
		if (data.ContainsKey("IsTreasure"))
		{
			isTreasure = (bool)data["IsTreasure"];
		}
		if (data.ContainsKey("SoundEffect"))
		{
			// The value must be a boxed int, because unboxing with (int) requires the exact type;
			// for example, a boxed enum or long throws InvalidCastException here.
			m_soundEffect = (GameSoundManager._SOUND_SE)(int)data["SoundEffect"];
		}
		// Only the presence of the key matters. A stored value of false still turns the confetti
		// on.
		if(data.ContainsKey("UseConfetti"))
		{
			m_confettiObject.SetActive(true);
		}
		else
		{
			m_confettiObject.SetActive(false);
		}

		anim.SetBool("IsTreasure", isTreasure);
	}

	/// <summary>
	/// Sets the closed and open box sprites together so that both animation states match the
	/// category.
	/// </summary>
	private void InitTreasureBoxTexture(ResultItem.PRIZE_CATEGORY category)
	{
		if (category == ResultItem.PRIZE_CATEGORY.SPECIAL || category == ResultItem.PRIZE_CATEGORY.REQUIREMENT_REWARD || category == ResultItem.PRIZE_CATEGORY.ARENA_WITH_PLAYER)
		{
			transform.FindChild(m_TreasureBoxClosedSpritePath).GetComponent<UISprite>().spriteName = m_TreasureBoxClosedSpriteNameEx;
			transform.FindChild(m_TreasureBoxOpenSpritePath).GetComponent<UISprite>().spriteName = m_TreasureBoxOpenSpriteNameEx;
		}
		else
		{
			transform.FindChild(m_TreasureBoxClosedSpritePath).GetComponent<UISprite>().spriteName = m_TreasureBoxClosedSpriteName;
			transform.FindChild(m_TreasureBoxOpenSpritePath).GetComponent<UISprite>().spriteName = m_TreasureBoxOpenSpriteName;
		}
	}

	/// <summary>
	/// Uses the default arguments: no subtitle, no size or position override, and the count text
	/// enabled.
	/// </summary>
	public void InitDropItem(DropItem item)
	{
		InitDropItem((int)item.AssetCategory, item.IconID, item.Num);
	}

  /// <summary>
  /// _widgetSize and _locate take effect only for the ITEM category. With _useNumTxt false, only
  /// the name is shown whatever Num is.
  /// </summary>
  public void InitDropItem(int AssetCategory, int IconID, int Num, string subTitle = "", Vector2? _widgetSize = null, Vector3? _locate = null, bool _useNumTxt = true)
	{
		// Restarts the animation so that each reward shown in this window plays from the
		// beginning.
		anim.SetTrigger("Restart");
		// The category is fixed to QUEST, so this path always uses the normal, non-Ex box sprites.
		InitTreasureBoxTexture(ResultItem.PRIZE_CATEGORY.QUEST);
	
		// The fallback format puts the name first and the count second. For example, name "Potion"
		// and Num 3 give "Potionx3個".
		string tempFormat = UIManager.LocalizeKey("RESULT_GET_BODY", "{0}x{1}個");
		string name = string.Empty;

		if (!string.IsNullOrEmpty(subTitle)  && m_subTitleText != null )
		{
			// After ReplaceLine, the remaining "\n" characters are removed so that the subtitle
			// stays on one line.
			subTitle = UIUtil.ReplaceLine(subTitle);
			subTitle = subTitle.Replace("\n", string.Empty);
			m_subTitleText.text = subTitle;
			UIUtil.SetActive(m_subTitleText.gameObject, true);
		}
		

		if (!isTreasure)SE_ItemGet();

		WhereToGo where = WhereToGo.NONE;
		// Set only in the ITEM case. It becomes the button's ButtonValue and then reaches the
		// "exchangeType" return data when GOTO_TRADE is tapped.
		int tradeType = 0;

		switch (AssetCategory)
		{
			case (int)AssetData.CATEGORY.STAR_PIECE:
				transform.FindChild(m_crystalPath).gameObject.SetActive(true);
				name = UIManager.LocalizeKey("RESULT_ITEM_CRYSTAL", null);
				break;
			case (int)AssetData.CATEGORY.MANA:
				transform.FindChild(m_manaPath).gameObject.SetActive(true);
				name = UIManager.LocalizeKey("SHOP_MANA", null);
				break;
			case (int)AssetData.CATEGORY.MATERIAL:
				{
					MaterialTable.MaterialData materialRecord = MasterDataAssets.GetEvolutionMaterialRecord(IconID);
					transform.FindChild(m_materialPath).gameObject.SetActive(true);
          MonsterManager.SetEvolutionMaterialIconTexture(materialRecord.MaterialId, transform.FindChild(m_materialPath).GetComponent<UITexture>());
					name = materialRecord.Name;

					// A material offers the evolve button only when some monster can evolve with
					// it. The check uses IconID rather than the record's MaterialId.
					if (MonsterManager.HasCanEvolveMonsterByMaterialId(IconID))
					{
						where = WhereToGo.GOTO_EVOLVE;
					}
				}
				break;
			case (int)AssetData.CATEGORY.MONSTER:
        {
					monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(IconID);
					transform.FindChild(m_monsterPath).gameObject.SetActive(true);
					LoadMonsterImage(monsterData.MonsterId, transform.FindChild(m_monsterPath).GetComponent<UITexture>());
					name = monsterData.MonsterName;
				}
				break;
      case (int)AssetData.CATEGORY.MONSTER_CHUNK:
        {
          var chunkData = MasterDataAssets.GetMonsterChunkRecord(IconID);
          transform.FindChild(m_chunkPath).gameObject.SetActive(true);
          MonsterManager.SetMonsterChunkPartTexture(chunkData.MonsterId, chunkData.SortId, transform.FindChild(m_chunkPath).GetComponent<UITexture>());
          name = chunkData.Name;
          // The piece suffix is looked up by SortId, for example the key
          // "MONSTER_PIECE_NUMBER_NAME_2". With an empty fallback, a missing key adds nothing to
          // the name.
          name += UIManager.LocalizeKey("MONSTER_PIECE_NUMBER_NAME_" + chunkData.SortId, string.Empty);
        }
        break;
			case (int)AssetData.CATEGORY.TREASURE_EVENT:
				transform.FindChild(m_itemPath).gameObject.SetActive(true);
				TreasureEventInfo.SetEventItemTexture(IconID, transform.FindChild(m_itemPath).GetComponent<UITexture>());
				name = UIManager.LocalizeKey("RESULT_ITEM_EVENT_ITEM", null);
				break;
			case (int)AssetData.CATEGORY.ITEM:
				{
          GameObject templateItemTexture = transform.FindChild(m_itemPath).gameObject;
          UIUtil.SetActive(templateItemTexture, true);
          // The size is truncated to whole pixels: (64.7, 32.2) gives a 64x32 widget.
          if (_widgetSize != null)
          {
            UITexture templateItemTextureBase = templateItemTexture.GetComponent<UITexture>();
            templateItemTextureBase.width = (int)_widgetSize.Value.x;
            templateItemTextureBase.height = (int)_widgetSize.Value.y;
          }

          if (_locate != null)
          {
            templateItemTexture.transform.localPosition = _locate.Value;
          }

          // The same item texture object is reused from call to call, so its size, position and
          // scale carry over unless they are set again.
          UserItemData.SetItemTexture(IconID, transform.FindChild(m_itemPath).GetComponent<UITexture>());
					ItemTable.ItemData itemData = MasterDataAssets.GetItemData(IconID);
          if (itemData.Type == (int)ItemTable.ITEM_TYPE.EVOLVE_PAPER)/*【テスト】進化書の画像サイズ変更対応*/
          {
            // Evolve books are drawn at double scale. Other items set the scale back to normal.
            transform.FindChild(m_itemPath).GetComponent<UITexture>().transform.localScale = new Vector3(2f, 2f, 1f);
          }
          else
          {
            transform.FindChild(m_itemPath).GetComponent<UITexture>().transform.localScale = Vector3.one;
          }
					name = itemData.Name;
					where = GetWhereToForItem(IconID);
					// The exchange type is looked up again here because GetWhereToForItem returns
					// only the target. A value above 0 is what makes that method choose
					// GOTO_TRADE.
					tradeType = masterDataManager.Instance.exchangeData.GetExchangeTypeByItemID(IconID);
				}
				break;
      case (int)AssetData.CATEGORY.BOSS_PIECE:
        {
          transform.FindChild(m_stoneSpeciesPath).gameObject.SetActive(true);
          transform.FindChild(m_stoneSpritePath).gameObject.SetActive(true);

          UISprite _stoneSprite = transform.FindChild(m_stoneSpritePath).GetComponent<UISprite>();
          UITexture _speciesSprite = transform.FindChild(m_stoneSpeciesPath).GetComponent<UITexture>();
          // If either component is missing, no record is read and the name stays empty.
          if (_stoneSprite != null && _speciesSprite != null)
          {
            MonsterEvolutionPieceTable.MonsterEvolutionPieceData _record = MasterDataAssets.GetMonsterStone(IconID);
            _stoneSprite.spriteName = "evolve_stone_" + _record.Rank;
            MonsterManager.SetTribeTexture(_record.Tribe, _speciesSprite);
            
            name = _record.Name;
          }
        }
        break;
      case (int)AssetData.CATEGORY.SHARDS:
        {
          transform.FindChild(m_seedSpritePath).gameObject.SetActive(true);
          transform.FindChild(m_seedAttributePath).gameObject.SetActive(true);

          UISprite _seedSprite = transform.FindChild(m_seedSpritePath).GetComponent<UISprite>();
          UISprite _attributeSprite = transform.FindChild(m_seedAttributePath).GetComponent<UISprite>();
          Transform _tribeTransform = transform.FindChild(m_seedTribePath);
          UILabel _soulAddNumTxt = transform.FindChild(m_berrySoulPath).GetComponent<UILabel>();
          UITexture _speciesSprite = null;
          if (_tribeTransform != null)
          {
            _speciesSprite = _tribeTransform.GetComponent<UITexture>();
          }
          if (_seedSprite != null && _attributeSprite != null)
          {
            MonsterSoulBerryTable.MonsterSoulBerryData _record = MasterDataAssets.GetMonsterBerry(IconID);

            if (_soulAddNumTxt)
            {
              string _format = string.Empty;
              // With a soul limit of 100, a Soul of 99 or more shows the MAX text, and a Soul of
              // 50 shows "+50". Min caps the shown value at the limit minus 2.
              if (_record.Soul >= masterDataManager.Instance.getSoulLimit(0) - 1)
              {
                _format = UIManager.LocalizeKey("SOULBERRY_MAX_ADD_TEXT", "MAX");
                _soulAddNumTxt.text = _format;
              }
              else
              {
                _format = UIManager.LocalizeKey("SOULBERRY_ADD_TEXT", "+{0:n0}");
                _soulAddNumTxt.text = string.Format(_format, Mathf.Min(_record.Soul, masterDataManager.Instance.getSoulLimit(0) - 2));
              }
              _soulAddNumTxt.gameObject.SetActive(true);
            }
            MonsterManager.SetBerryImage(_record.Rank, _record.Attribute, _record.Tribe, _seedSprite, _attributeSprite, _speciesSprite);
            name = _record.Name;
          }
          where = WhereToGo.GOTO_EVOLVE;
        }
        break;
      case (int)AssetData.CATEGORY.SEED:
        {
          transform.FindChild(m_seedSpritePath).gameObject.SetActive(true);
          transform.FindChild(m_seedAttributePath).gameObject.SetActive(true);

          UISprite _seedSprite = transform.FindChild(m_seedSpritePath).GetComponent<UISprite>();
          UISprite _attributeSprite = transform.FindChild(m_seedAttributePath).GetComponent<UISprite>();
          Transform _tribeTransform = transform.FindChild(m_seedTribePath);
          UITexture _speciesSprite = null;
          if (_tribeTransform != null)
          {
            _speciesSprite = _tribeTransform.GetComponent<UITexture>();
          }
          if (_seedSprite != null && _attributeSprite != null)
          {
            MonsterSoulPieceTable.MonsterSoulPieceData _record = MasterDataAssets.GetMonsterSeed(IconID);
            MonsterManager.SetSeedImage(_record.Rank, _record.Attribute, _record.Tribe, _seedSprite, _attributeSprite, _speciesSprite);
            name = _record.Name;
          }
          where = WhereToGo.GOTO_EVOLVE;
        }
        break;
      case (int)AssetData.CATEGORY.TITLE:
        {
          UIUtil.SetActive(transform.FindChild(m_CrownPath).gameObject, true);
          var record = MasterDataAssets.GetTitleById(IconID);
          var titleText = string.Empty;
          UISprite spr = null;
          UISprite spr2 = null;
          UITexture tex = null;
          name = record.Name;
          // A BandId of 0 or below shows no belt. For example, BandId 12 picks the EVEN belt with
          // sprite "PVP_Crown_Belt_012", and BandId 7 picks the ODD belt with
          // "PVP_Crown_Belt_007".
          if (record.BandId > 0)
          {
            //バンドId偶数、１パターン、奇数、２パターン
            if (record.BandId % 2 == 0)
            {
              UIUtil.SetActive(m_Belt_EVEN, true);
              m_Belt_EVEN.GetComponent<UISprite>().spriteName = "PVP_Crown_Belt_" + record.BandId.ToString("D3");
              // バンドに文字入れる
              m_Belt_EVEN.transform.FindChild("Label").GetComponent<UILabel>().text = record.SimpleName;
            }
            else
            {
              UIUtil.SetActive(m_Belt_ODD, true);
              m_Belt_ODD.GetComponent<UISprite>().spriteName = "PVP_Crown_Belt_" + record.BandId.ToString("D3");
              // バンドに文字入れる
              m_Belt_ODD.transform.FindChild("Label").GetComponent<UILabel>().text = record.SimpleName;
            }
          }
          // The meaning of record.Value depends on the title type: an attribute number for the
          // attribute types and a monster id for MONSTER. The "D3" format pads it to three digits,
          // so 5 becomes "005".
          switch ((ResultData.TITLE_TYPE)record.Type)
          {
            case ResultData.TITLE_TYPE.WORLD:
              spr = transform.FindChild("wrap/ItemIcon/Crown/WorldTitle").GetComponent<UISprite>();
              UIUtil.SetActive(spr.gameObject, true);
              spr.spriteName = "PVP_Top_Crown_003";
              break;
            case ResultData.TITLE_TYPE.ATTRIBUTE:
              spr = transform.FindChild("wrap/ItemIcon/Crown/AttributeTitle").GetComponent<UISprite>();
              UIUtil.SetActive(spr.gameObject, true);
              spr.spriteName = "PVP_Top_Crown_002";
              spr2 = transform.FindChild("wrap/ItemIcon/Crown/AttributeTitle/Attribute_icon").GetComponent<UISprite>();
              spr2.spriteName = "PVP_Top_Attribute_" + record.Value.ToString("D3");
              UIUtil.SetActive(spr2.gameObject, true);
              break;
            case ResultData.TITLE_TYPE.MONSTER:
              spr = transform.FindChild("wrap/ItemIcon/Crown/MonsterTitle").GetComponent<UISprite>();
              UIUtil.SetActive(spr.gameObject, true);
              spr.spriteName = "PVP_Top_Crown_001";
              tex = transform.FindChild("wrap/ItemIcon/Crown/MonsterTitle/MonsterIcon").GetComponent<UITexture>();
              MonsterManager.SetMonsterIconTexture(record.Value, tex);
              break;
            case ResultData.TITLE_TYPE.MONSTER_ATTR:
              spr = transform.FindChild("wrap/ItemIcon/Crown/MonsterTitle").GetComponent<UISprite>();
              UIUtil.SetActive(spr.gameObject, true);
              spr.spriteName = "PVP_Top_Crown_001";
              tex = transform.FindChild("wrap/ItemIcon/Crown/MonsterTitle/MonsterIcon").GetComponent<UITexture>();
              AssetManager.SetGeneralIcon("icon_Attribute_" + record.Value.ToString("D3"),tex);
              break;
            case ResultData.TITLE_TYPE.ATTR:
              spr = transform.FindChild("wrap/ItemIcon/Crown/MonsterTitle").GetComponent<UISprite>();
              UIUtil.SetActive(spr.gameObject, true);
              spr.spriteName = "PVP_Top_Crown_002";
              tex = transform.FindChild("wrap/ItemIcon/Crown/MonsterTitle/MonsterIcon").GetComponent<UITexture>();
              // Only the ATTR case resets the icon's tint to white before the general icon is set.
              tex.color = Color.white;
              AssetManager.SetGeneralIcon("icon_Attribute_" + record.Value.ToString("D3"), tex);
              break;
          }
        }
        break;
      // アーティファクト
      case (int)AssetData.CATEGORY.ARTIFACT:
        // The artifact name goes to its own label. tempFormat and name are both cleared, so
        // getText ends up empty on either branch below: formatting an empty format gives "".
        ArtifactMasterCache record1 = Singleton<ArtifactManager>.Instance.GetArtifactMaster(IconID);
        transform.FindChild(m_Artifact).gameObject.SetActive(true);
        AssetManager.SetArtifactIconTexture(record1.AfId, transform.FindChild(m_Artifact).GetComponent<UITexture>());
        UILabel Arti = transform.FindChild("wrap/ItemIcon/ArtifactIcon/Rarity/rareNum").GetComponent<UILabel>();
        Arti.text = record1.Rarity.ToString();
        tempFormat = string.Empty;
        name = string.Empty;
        UILabel getArti = transform.FindChild(m_ArtifactGetText).GetComponent<UILabel>();
        getArti.text = record1.Name;
        break;

      // 武器
      case (int)AssetData.CATEGORY.WEAPON:
        WeaponMasterCache record2 = Singleton<WeaponManager>.Instance.GetWeaponMaster(IconID);
        transform.FindChild(m_weaponPath).gameObject.SetActive(true);
        AssetManager.SetWeaponTexture(record2.WpnId, transform.FindChild(m_weaponPath).GetComponent<UITexture>(),true);
        name = record2.FirstWpnName;
        break;
		}

    // The count is shown only for Num above 1. For Num 1 or 0, or when _useNumTxt is false,
    // getText shows the name alone.
    if (Num > 1 && _useNumTxt)
		{
			if(getText != null)
			{
				getText.text = string.Format(tempFormat, name, Num);
			}
		}
		else
		{
			if(getText != null)
			{
				getText.text = name;
			}
		}
		
    bool existsButton = false;
    // The button is considered only when the window data flags "fromTrade" or "fromGachaResult"
    // and the current screen is not ScreenBattle. SetUpButton can still hide it for the chosen
    // target.
    if ((UIUtil.GetData<bool>(m_data, "fromTrade", false) || UIUtil.GetData<bool>(m_data, "fromGachaResult", false)))
		{
			UIBase curScreen = UIManager.CurrentScreen();
			if (curScreen != null && curScreen.Name != "ScreenBattle")
      {
        SetUpButton(where, tradeType, IconID);
        existsButton = true;
      }
		}
    // Hides the button here so that no button is left over when SetUpButton did not run.
    if(!existsButton)
		{
			UIUtil.SetActive(m_GoToButton, false);
		}

	}

	/// <summary>
	/// Works like InitDropItem but takes a ResultItem: the box sprites follow item.PrizeCategory,
	/// and no subtitle, sound effect or "go to" button is set up. The MANA and SHARDS cases from
	/// InitDropItem are absent here, and SOUL_BERRY is handled instead. The ITEM case applies no
	/// size, position or scale settings.
	/// </summary>
	public void InitGetItem(ResultItem item)
	{
		anim.SetTrigger("Restart");

		InitTreasureBoxTexture(item.PrizeCategory);

		string tempFormat = UIManager.LocalizeKey("RESULT_GET_BODY", "{0}x{1}個");
		string name = string.Empty;

		switch (item.AssetCategory)
		{
			case AssetData.CATEGORY.STAR_PIECE:
				transform.FindChild(m_crystalPath).gameObject.SetActive(true);
				name = UIManager.LocalizeKey("RESULT_ITEM_CRYSTAL", null);
				break;
			case AssetData.CATEGORY.MATERIAL:
				{
					MaterialTable.MaterialData materialRecord = MasterDataAssets.GetEvolutionMaterialRecord(item.AssetId);
					transform.FindChild(m_materialPath).gameObject.SetActive(true);
          MonsterManager.SetEvolutionMaterialIconTexture(materialRecord.MaterialId, transform.FindChild(m_materialPath).GetComponent<UITexture>());
					name = materialRecord.Name;
				}
				break;
			case AssetData.CATEGORY.MONSTER:
				{
					monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(item.AssetId);
					transform.FindChild(m_monsterPath).gameObject.SetActive(true);
					LoadMonsterImage(monsterData.MonsterId, transform.FindChild(m_monsterPath).GetComponent<UITexture>());
					name = monsterData.MonsterName;
				}
				break;
      case AssetData.CATEGORY.MONSTER_CHUNK:
        {
        }
        break;
			case AssetData.CATEGORY.TREASURE_EVENT:
				transform.FindChild(m_itemPath).gameObject.SetActive(true);
				TreasureEventInfo.SetEventItemTexture(item.AssetId, transform.FindChild(m_itemPath).GetComponent<UITexture>());
				name = UIManager.LocalizeKey("RESULT_ITEM_EVENT_ITEM", null);
				break;
			case AssetData.CATEGORY.ITEM:
				{
					transform.FindChild(m_itemPath).gameObject.SetActive(true);
          UserItemData.SetItemTexture(item.AssetId, transform.FindChild(m_itemPath).GetComponent<UITexture>());
					ItemTable.ItemData itemData = MasterDataAssets.GetItemData(item.AssetId);
					name = itemData.Name;
				}
				break;
      case AssetData.CATEGORY.SOUL_BERRY:
        {
          Debug.Log("the category is SOUL_BERRY!");
          transform.FindChild(m_seedSpritePath).gameObject.SetActive(true);
          transform.FindChild(m_seedAttributePath).gameObject.SetActive(true);

          UISprite _seedSprite = transform.FindChild(m_seedSpritePath).GetComponent<UISprite>();
          UISprite _attributeSprite = transform.FindChild(m_seedAttributePath).GetComponent<UISprite>();
          Transform _tribeTransform = transform.FindChild(m_seedTribePath);
          UILabel _soulAddNumTxt = transform.FindChild(m_berrySoulPath).GetComponent<UILabel>();
          UITexture _speciesSprite = null;
          if (_tribeTransform != null)
          {
            _speciesSprite = _tribeTransform.GetComponent<UITexture>();
          }
          if (_seedSprite != null && _attributeSprite != null)
          {
            MonsterSoulBerryTable.MonsterSoulBerryData _record = MasterDataAssets.GetMonsterBerry(item.AssetId);
            if (_soulAddNumTxt)
            {
              string _format = string.Empty;
              if (_record.Soul >= masterDataManager.Instance.getSoulLimit(0) - 1)
              {
                _format = UIManager.LocalizeKey("SOULBERRY_MAX_ADD_TEXT", "MAX");
                _soulAddNumTxt.text = _format;
              }
              else
              {
                _format = UIManager.LocalizeKey("SOULBERRY_ADD_TEXT", "+{0:n0}");
                _soulAddNumTxt.text = string.Format(_format, Mathf.Min(_record.Soul, masterDataManager.Instance.getSoulLimit(0) - 2));
              }
              _soulAddNumTxt.gameObject.SetActive(true);
            }
            MonsterManager.SetBerryImage(_record.Rank, _record.Attribute, _record.Tribe, _seedSprite, _attributeSprite, _speciesSprite);
            name = _record.Name;
          }
        }
        break;
      case AssetData.CATEGORY.MATERIAL_CHUNK:
        {
        }
        break;
      case AssetData.CATEGORY.SOUL_CHUNK:
        {

        }
        break;
      case AssetData.CATEGORY.ARTIFACT:
        ArtifactMasterCache record = Singleton<ArtifactManager>.Instance.GetArtifactMaster(item.AssetId);
        transform.FindChild(m_Artifact).gameObject.SetActive(true);
        AssetManager.SetArtifactIconTexture(record.AfId, transform.FindChild(m_Artifact).GetComponent<UITexture>());
        UILabel Arti = transform.FindChild("wrap/ItemIcon/ArtifactIcon/Rarity/rareNum").GetComponent<UILabel>();
        Arti.text = record.Rarity.ToString();
        tempFormat = string.Empty;
        name = string.Empty;
        UILabel getArti = transform.FindChild(m_ArtifactGetText).GetComponent<UILabel>();
        getArti.text = record.Name;
        break;

      // 武器
      case AssetData.CATEGORY.WEAPON:
        WeaponMasterCache record2 = Singleton<WeaponManager>.Instance.GetWeaponMaster(item.AssetId);
        transform.FindChild(m_weaponPath).gameObject.SetActive(true);
        AssetManager.SetWeaponTexture(record2.WpnId, transform.FindChild(m_weaponPath).GetComponent<UITexture>(), true);
        name = record2.FirstWpnName;
        break;
		}

		// This method has no _useNumTxt switch, so any Num above 1 shows the formatted count.
		if (item.Num > 1)
		{
			if (getText != null)
			{
				getText.text = string.Format(tempFormat, name, item.Num);
			}
			
		}
		else
		{
			if (getText != null)
			{
				getText.text = name;
			}
		}
	}
  
  /// <summary>
  /// Shows only the material icon and clears the get text, leaving the name out. Unlike the init
  /// methods, it does not check getText for null.
  /// </summary>
  public void SetMaterialTexture(int materialId)
  {
    MonsterManager.SetEvolutionMaterialIconTexture(materialId, transform.FindChild(m_materialPath).GetComponent<UITexture>());
    transform.FindChild(m_materialPath).gameObject.SetActive(true);
    getText.text = string.Empty;
  }

	/// <summary>
	/// For example, id 42 checks "Images/QuestMonster/monster_0042". If that image exists it is
	/// drawn at once; otherwise the asset bundle is requested. The callbacks are passed by name as
	/// strings, so renaming MonsterSuccess or MonsterFail breaks that link.
	/// </summary>
	private void LoadMonsterImage(int monsterId, UITexture texture)
	{
		_monsterId = monsterId;
		_texture = texture;
		string path = "Images/QuestMonster/monster_" + monsterId.ToString("D4");
		if(AssetManager.IsImageExists(path))
		{
			MonsterManager.SetMonsterTexture(monsterId, texture, null, true);
		}
		else
		{
			List<int> monsterIds = new List<int>();
			monsterIds.Add(monsterId);
			
			APIAccessParameter param = new APIAccessParameter();
			param.m_naMonsterIdsForConsume = monsterIds.ToArray();
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "MonsterSuccess", "MonsterFail", param, false);
		}
	}

	/// <summary>
	/// Draws from the saved id and texture, skipping the draw when no positive id or texture was
	/// stored.
	/// </summary>
	void MonsterSuccess()
	{
		if (_monsterId > 0 && _texture != null)
		{
			MonsterManager.SetMonsterTexture(_monsterId, _texture, null, true);
		}
	}

	void MonsterFail()
	{
		
	}
	
	/// <summary>
	/// Starts the animator's "Press" trigger.
	/// </summary>
	public void OnPress()
	{
		anim.SetTrigger("Press");
	}

	/// <summary>
	/// Exchange availability takes priority. An item with an exchange type above 0 goes to
	/// GOTO_TRADE even if its type is GACHA_DRAW. Otherwise GACHA_DRAW maps to the gacha, SOUL maps
	/// to the soul gate, and every other type maps to NONE. An item missing from the master data
	/// also gives NONE.
	/// </summary>
	private WhereToGo GetWhereToForItem(int _itemId)
	{
		ItemTable.ItemData _itemData = MasterDataAssets.GetItemData(_itemId);
		if (_itemData == null)
		{
			return WhereToGo.NONE;
		}

		// 先にDBだけを見て、交換所で購入できるか調べる
		int _tradeType = masterDataManager.Instance.exchangeData.GetExchangeTypeByItemID(_itemId);
		if (_tradeType > 0)
		{
			return WhereToGo.GOTO_TRADE;
		}

		WhereToGo _retWhere = WhereToGo.NONE;
		switch (_itemData.Type)
		{
			case (int)ItemTable.ITEM_TYPE.GACHA_DRAW:
				_retWhere = WhereToGo.GOTO_GACHA;
				break;
			case (int)ItemTable.ITEM_TYPE.SOUL:
				_retWhere = WhereToGo.GOTO_SOUL_GATE;
				break;
		}

		return _retWhere;
	}

	/// <summary>
	/// Stores the target before deciding visibility, so a tap uses it. The trade button is hidden
	/// while a PopupTrade window opened from FROM_ITEM_GET exists. The soul gate button needs both
	/// the ScreenWorldMap screen and a soul gate map object. ButtonValue and the label are written
	/// even when the button is hidden.
	/// </summary>
	private void SetUpButton(WhereToGo _where, int _value, int _iconId)
	{
		m_WhereToGo = _where;

		string _btnTxt = string.Empty;
		bool _showButton = true;
		switch (_where)
		{
			case WhereToGo.GOTO_GACHA:
				{
					_btnTxt = UIManager.LocalizeKey("INFO_TO_GACHA_BUTTON_TEXT");
				}
				break;
      case WhereToGo.GOTO_EVOLVE:
        {
          _btnTxt = UIManager.LocalizeKey("TRAINING_MONSTER");
        }
        break;
			case WhereToGo.GOTO_TRADE:
				{
					_btnTxt = UIManager.LocalizeKey("GO_TO_TRADE");

					PopupTrade _tradeDialog = UIManager.GetWindow("PopupTrade") as PopupTrade;
					if (_tradeDialog != null && _tradeDialog.GetFromWhere == PopupTrade.FromWhere.FROM_ITEM_GET)
					{
						_showButton = false;
					}
				}
				
				break;
			case WhereToGo.GOTO_SOUL_GATE:
				{
					_btnTxt = UIManager.LocalizeKey("GO_TO_SOUL_GATE");
					UIBase _currentScreen = UIManager.CurrentScreen();
					bool _isWorldmap = false;
					if (_currentScreen != null && _currentScreen.Name == "ScreenWorldMap")
					{
						_isWorldmap = true;
					}

					if (GetSoulGateObjects() == null || !_isWorldmap)
					{
						_showButton = false;
					}
				}
				break;
			default:
				_showButton = false;
				break;
		}
		
		UIUtil.SetActive(m_GoToButton, _showButton);

		m_GoToButton.GetComponent<UIButton>().ButtonValue = _value;
		m_GoToLabel.text = _btnTxt;
	}

	/// <summary>
	/// The trade target only adds "exchangeType" to the return data for whoever receives this
	/// window's result. The soul gate target closes all modals, moves the camera to the gate and
	/// touches it when the move ends. Hide runs last for every target, including NONE.
	/// </summary>
	public void OnTapGoToAnywhere(int _value)
	{
		switch (m_WhereToGo)
		{
			case WhereToGo.GOTO_GACHA:
				UIManager.ChangeScreen("ScreenGachaTop");
				break;
      case WhereToGo.GOTO_EVOLVE:
        UIManager.ChangeScreen("ScreenMonsterManage");
        break;
			case WhereToGo.GOTO_TRADE:
				AddToReturnData("exchangeType", _value);
				break;
			case WhereToGo.GOTO_SOUL_GATE:
				{
					MapObject _obj = GetSoulGateObjects();
					WorldMap _worldMapObj = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
					if (_worldMapObj != null && _obj != null)
					{
						UIManager.HideAllModals();
						_worldMapObj.MoveCameraToObject(_obj, _worldMapObj.DefaultZoomToPercent(), () =>
						{
							_obj.ForceTouch();
						}, 1f);
					}
				}
				break;
		}

		Hide();
	}

	/// <summary>
	/// Returns the map object for the first entry the dictionary enumeration yields and ignores the
	/// rest. A null or empty dictionary gives null.
	/// </summary>
	private MapObject GetPosition(Dictionary<int, WorldSeedEventInfo> seedInfo)
	{
		WorldMap _worldMapObj = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
		MapObject _obj = null;
		
		if (seedInfo != null
			&& seedInfo.Count > 0)
		{
			foreach (KeyValuePair<int, WorldSeedEventInfo> it in seedInfo)
			{
				_obj = _worldMapObj.GetAdventMapObject(it.Value.WorldPositionId);
				break;
			}
		}

		return _obj;
	}

	/// <summary>
	/// The scheduled seed events are checked first, and the plain seed events are used only when
	/// that gives no object. SetUpButton and OnTapGoToAnywhere both rely on a null result meaning
	/// that there is no soul gate.
	/// </summary>
	private MapObject GetSoulGateObjects()
	{
		MapObject _obj = null;

		_obj = GetPosition(masterDataManager.Instance.worldQuestData.worldSeedScheduleEventInfo);

		if (_obj == null)
		{
			_obj = GetPosition(masterDataManager.Instance.worldQuestData.worldSeedEventInfo);
		}
		
		return _obj;
	}

	/// <summary>
	/// Plays the sound chosen in Initialize, or the default treasure list sound.
	/// </summary>
	private void SE_ItemGet()
	{
		GameSoundManager.Instance.playSE(m_soundEffect, false, false, 3);
	}
}
