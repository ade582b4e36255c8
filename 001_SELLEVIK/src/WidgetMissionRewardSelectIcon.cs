/*
 * A selectable reward icon in a choose-one reward list. Initialize needs rewardId, rewardUniqueId
 * and rewardCategory, and draws the icon by category. It either sets textures directly or loads a
 * child widget under IconWrap. OnPressed records the press time and OnTapped measures it: a hold
 * longer than LongTapTime opens a detail modal, while a shorter tap plays a sound and selects the
 * icon. Selecting notifies the callback registered with SetCallbackSelector and greys every
 * texture and sprite under GO_wrap.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetMissionRewardSelectIcon : UICommonWidget
{
	[SerializeField] private GameObject m_selectedObject;
	[SerializeField] private GameObject GO_wrap;
	[SerializeField] private UITexture TX_borderIcon;
	[SerializeField] private UITexture TX_commonIcon;
	[SerializeField] private GameObject GO_rarity;
	[SerializeField] private UILabel T_rarityNum;

	/// <summary>
	/// Tracks the current selection state so that SetSelect only acts on a real change.
	/// </summary>
	private bool m_isSelected = false;
	private int m_rewardUniqueId;
	public int RewardUniqueId
	{
		get { return m_rewardUniqueId; }
	}

	[SerializeField] private float LongTapTime = 0.5f;
	
	public delegate void CallbackSelector(WidgetMissionRewardSelectIcon selectedIcon);

	private CallbackSelector callbackSelector;

	private float m_TouchStartTime;


	private int m_rewardId;
	private AssetData.CATEGORY m_rewardCategory;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// If any key is missing, the icon is deactivated and no fields are set, so RewardUniqueId
		// keeps its earlier or default value.
		if( !data.ContainsKey( "rewardId" ) || !data.ContainsKey( "rewardUniqueId" ) || !data.ContainsKey( "rewardCategory" )){
			this.gameObject.SetActive( false );
			return;
		}
		m_rewardId = (int)data[ "rewardId" ];
		m_rewardUniqueId = (int)data[ "rewardUniqueId" ];
		// The category must be stored as a boxed int; it is unboxed and then converted to the
		// enum.
		m_rewardCategory = (AssetData.CATEGORY)(int)data[ "rewardCategory" ];
		// Set back to 0.5 on every Initialize, so the serialized value does not outlast
		// initialization.
		LongTapTime = 0.5f;

		// A child named "IconWrap" must exist; Transform.FindChild returns null otherwise, and
		// reading .gameObject then throws.
		GameObject iconParentObject = transform.FindChild ("IconWrap").gameObject;

		Dictionary<string, object> bundle = new Dictionary<string, object> ();
		
		switch (m_rewardCategory) {
		case AssetData.CATEGORY.MONSTER:
			TX_borderIcon.gameObject.SetActive(true);
			TX_commonIcon.gameObject.SetActive(true);
			GO_rarity.SetActive(true);
			// The rarity number comes straight from the monster master data for rewardId.
			T_rarityNum.text = masterDataManager.Instance.getMonsterMasterData(m_rewardId).Rare.ToString();
			
			MonsterManager.SetMonsterIconTexture (m_rewardId, TX_commonIcon);
			break;
		case AssetData.CATEGORY.ITEM:
			TX_borderIcon.gameObject.SetActive(true);
			TX_commonIcon.gameObject.SetActive(true);
			GO_rarity.SetActive(false);
			UserItemData.SetItemTexture(m_rewardId, TX_commonIcon);
			break;
		// Chunk and berry categories load a child widget under IconWrap, scaled to 0.86, instead
		// of using the two textures, whose active state is left unchanged.
		case AssetData.CATEGORY.MATERIAL_CHUNK:			
			GO_rarity.SetActive (false);			
			
			MonsterEvolutionPieceTable.MonsterEvolutionPieceData stoneMaster = MasterDataAssets.GetMonsterStone (m_rewardId);
			bundle.Add ("StoneMaster", stoneMaster);			
			
			GameObject socketObject = UIManager.LoadCommonWidget ("WidgetStoneIcon", bundle, iconParentObject.transform).gameObject;
			socketObject.transform.localScale = Vector3.one * 0.86f;
			break;
		case AssetData.CATEGORY.SOUL_CHUNK:			
			GO_rarity.SetActive (false);		
			
			MonsterSoulPieceTable.MonsterSoulPieceData seedMaster = MasterDataAssets.GetMonsterSeed (m_rewardId);
			bundle.Add ("SeedMaster", seedMaster);			
			
			GameObject seedObject = UIManager.LoadCommonWidget ("WidgetSeedIcon", bundle, iconParentObject.transform).gameObject;
			seedObject.transform.localScale = Vector3.one * 0.86f;
			break;
		case AssetData.CATEGORY.SOUL_BERRY:			
			GO_rarity.SetActive (false);			
			
			MonsterSoulBerryTable.MonsterSoulBerryData berryData = MasterDataAssets.GetMonsterBerry (m_rewardId);
			// SOUL_BERRY loads the same WidgetSeedIcon as SOUL_CHUNK but passes its data under
			// "berryData" instead of "SeedMaster".
			bundle.Add ("berryData", berryData);		
			
			GameObject berryObject = UIManager.LoadCommonWidget ("WidgetSeedIcon", bundle, iconParentObject.transform).gameObject;
			berryObject.transform.localScale = Vector3.one * 0.86f;
			break;
		// Any other category draws no icon.
		default:
			break;
		}
		
		
	}

	public void SetCallbackSelector(CallbackSelector callback )
	{
		callbackSelector = callback;
	}

	public void SetSelect( bool isSelected ){
		// Repeated calls with the same state return early, so the callback fires only on the
		// change to selected.
		if( m_isSelected == isSelected ) return;

		m_isSelected = isSelected;

		m_selectedObject.SetActive( m_isSelected );
		Color textureColor = Color.white;
		Color spriteColor = Color.white;

		if( m_isSelected ){
			// The callback fires before the colors change and only when selecting; deselecting
			// does not notify. It must already be set through SetCallbackSelector.
			callbackSelector( this );
			textureColor = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
			spriteColor = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		}
		// The selected state tints every UITexture and UISprite under GO_wrap to half brightness;
		// deselecting restores white.
		foreach (UITexture t in GO_wrap.GetComponentsInChildren<UITexture>()) {
			t.color = textureColor;
		}
		foreach (UISprite s in GO_wrap.GetComponentsInChildren<UISprite>()) {
			s.color = spriteColor;
		}
	}
	
	public void OnTapped()
	{
		// Press time comes from OnPressed in unscaled real time. A press at 10.0 s and a release
		// at 10.7 s gives 0.7 > 0.5, a long tap; a release at 10.3 s selects. Exactly 0.5 counts
		// as a short tap.
		bool isLongTap = LongTapTime < (Time.realtimeSinceStartup - m_TouchStartTime);

		if (isLongTap) {

			Dictionary<string,object> bundle = new Dictionary<string, object>();
			
			DropItem dropItem = new DropItem ();
			
			switch (m_rewardCategory) {
			case AssetData.CATEGORY.MONSTER:
				// The monster detail shows the last evolution of the reward monster, not rewardId
				// itself.
				int evolutionMonsterId = MonsterManager.GetLastEvolutionMonsterId(m_rewardId);
				bundle.Add ("MonsterId", evolutionMonsterId);
				bundle.Add ("auraOff", false);
				bundle.Add ("IsRebirthTab", true);
				
				UIManager.ShowModal ("ModalMonsterInformation", bundle);
				break;
			case AssetData.CATEGORY.ITEM:
				dropItem.Type = DropItem.DROPTYPE.ITEM;
				// Every non-monster category looks up its name through GetItemData with rewardId
				// and differs only in the DropItem type.
				dropItem.Info = MasterDataAssets.GetItemData (m_rewardId).Name;
				dropItem.IconID = m_rewardId;
				
				bundle.Add ("DropItem", dropItem);
				
				UIManager.ShowModal ("PopupItemListDetail", bundle);
				break;
			case AssetData.CATEGORY.MATERIAL_CHUNK:
				dropItem.Type = DropItem.DROPTYPE.MATERIAL_CHUNK;
				dropItem.Info = MasterDataAssets.GetItemData (m_rewardId).Name;
				dropItem.IconID = m_rewardId;
				
				bundle.Add ("DropItem", dropItem);
				
				UIManager.ShowModal ("PopupItemListDetail", bundle);
				break;
			case AssetData.CATEGORY.SOUL_CHUNK:
				dropItem.Type = DropItem.DROPTYPE.SOUL_SEED;
				dropItem.Info = MasterDataAssets.GetItemData (m_rewardId).Name;
				dropItem.IconID = m_rewardId;
				
				bundle.Add ("DropItem", dropItem);
				
				UIManager.ShowModal ("PopupItemListDetail", bundle);
				break;
			case AssetData.CATEGORY.SOUL_BERRY:
				dropItem.Type = DropItem.DROPTYPE.SOUL_BERRY;
				dropItem.Info = MasterDataAssets.GetItemData (m_rewardId).Name;
				dropItem.IconID = m_rewardId;
				
				bundle.Add ("DropItem", dropItem);
				
				UIManager.ShowModal ("PopupItemListDetail", bundle);
				break;
			default:
				break;
			}
		}else{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
			// A short tap always selects; it never toggles the icon off.
			SetSelect( true );
		}

	}

	public void OnPressed()
	{
		m_TouchStartTime = Time.realtimeSinceStartup;
	}

}
