/*
 * Holds every monster master row in one serialized array. GetAllData returns that array itself,
 * not a copy, so callers reach the stored rows directly. Unlike the soul berry and soul piece
 * tables, this class has no AddData or master file name of its own.
 */
using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the monsters' master rows: one per monster and evolution step, with its
/// category, rarity, attribute, stats at level 1 and at its highest level, skills and abilities.
/// </summary>
public class MonsterTable : ScriptableObject
{
	/// <summary>
	/// Bits of a record's DropPosition: where the monster can be got.
	/// </summary>
	[System.Flags]
	public enum DROP_POSITION
	{
		/// <summary>
		/// NOT_GOT is bit 0 (value 1). Test it with a mask, not equality, because DropPosition can
		/// hold other bits too: for 5 (bits 0 and 2), 5 &amp; 1 gives 1, so the flag is set, while
		/// 5 == 1 is false.
		/// </summary>
		NOT_GOT = 1 << 0,
	}

	/// <summary>
	/// Starts as an empty array rather than null, so looping over GetAllData on a new asset runs
	/// zero times.
	/// </summary>
	[SerializeField]
	protected MonsterData[] data_list = new MonsterData[0];

	public MonsterData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("MonsterData")]

	[System.Serializable]
	public class MonsterData
	{
		/// <summary>
		/// Every field is public so Unity serializes it. The read-only properties below mirror them
		/// one to one, but code can still write the fields directly.
		/// </summary>
		public int monster_id_;
		public int monster_collection_id_;
		/// <summary>
		/// Rows of MonsterRebirthRelationTable name their base and needed monsters by this
		/// category, not by monster_id_. Rows for different evolution steps can share one category.
		/// </summary>
		public int monster_category_id_;
		public string monster_name_ = string.Empty;
		public string monster_description_ = string.Empty;
		public int rebirth_stage_id_;
		public int evolution_step_;
		public int material_id_;
		/// <summary>
		/// A plain int holding DROP_POSITION bits; cast it before testing, as in
		/// (DROP_POSITION)drop_position_ &amp; DROP_POSITION.NOT_GOT.
		/// </summary>
		public int drop_position_;
		public int rare_;
		public int base_rare_;
		public int max_level_;
		public int attribute_;
		public int attribute_sub_;
		public int tribe_;
		public int gender_;
		public int monster_action_skill_id1_;
		public int monster_action_skill_id2_;
		public int monster_action_skill_id3_;
		/// <summary>
		/// Each stat comes as a pair, hp_ with hp_max_ and attack_ with attack_max_. This class
		/// stores both ends and works out no value for the levels between them.
		/// </summary>
		public int hp_;
		public int hp_max_;
		public int attack_;
		public int attack_max_;
		public int experience_type_;
		public int price_;
		public int monster_evolution_ultimate_id_;
		public int ability_id_;
		public int soul_ability_group_id_;
		public int secret_ability_id1_;
		public int secret_ability_rate1_;
		public int secret_ability_price_;
		public int ex_ability_id_;
		public int rebirth_ability_id_;
		/// <summary>
		/// These name a group the way GroupId does in the soul piece and soul berry group tables,
		/// where one group id can cover several rows.
		/// </summary>
		public int soul_piece_group_id_;
		public int soul_berry_group_id_;
		public int size_;
		public int shadow_size_;
		public int focus_point_x_;
		public int focus_point_y_;
		public int version_;
		public int release_flg_;

		public int MonsterId { get { return this.monster_id_; } }
		public int MonsterCollectionId { get { return this.monster_collection_id_; } }
		public int MonsterCategoryId { get { return this.monster_category_id_; } }
		public string MonsterName { get { return this.monster_name_; } }
		public string MonsterDescription { get { return this.monster_description_; } }
		public int RebirthStageId { get { return this.rebirth_stage_id_; } }
		public int EvolutionStep { get { return this.evolution_step_; } }
		public int MaterialId { get { return this.material_id_; } }
		public int DropPosition { get { return this.drop_position_; } }
		public int Rare { get { return this.rare_; } }
		public int BaseRare { get { return this.base_rare_; } }
		public int MaxLevel { get { return this.max_level_; } }
		public int Attribute { get { return this.attribute_; } }
		public int AttributeSub { get { return this.attribute_sub_; } }
		public int Tribe { get { return this.tribe_; } }
		public int Gender { get { return this.gender_; } }
		public int MonsterActionSkillId1 { get { return this.monster_action_skill_id1_; } }
		public int MonsterActionSkillId2 { get { return this.monster_action_skill_id2_; } }
		public int MonsterActionSkillId3 { get { return this.monster_action_skill_id3_; } }
		public int Hp { get { return this.hp_; } }
		public int HpMax { get { return this.hp_max_; } }
		public int Attack { get { return this.attack_; } }
		public int AttackMax { get { return this.attack_max_; } }
		public int ExperienceType { get { return this.experience_type_; } }
		public int Price { get { return this.price_; } }
		public int MonsterEvolutionUltimateId { get { return this.monster_evolution_ultimate_id_; } }
		public int AbilityId { get { return this.ability_id_; } }
		public int SoulAbilityGroupId { get { return this.soul_ability_group_id_; } }
		public int SecretAbilityId1 { get { return this.secret_ability_id1_; } }
		public int SecretAbilityRate1 { get { return this.secret_ability_rate1_; } }
		public int SecretAbilityPrice { get { return this.secret_ability_price_; } }
		public int ExAbilityId { get { return this.ex_ability_id_; } }
		public int RebirthAbilityId { get { return this.rebirth_ability_id_; } }
		public int SoulPieceGroupId { get { return this.soul_piece_group_id_; } }
		public int SoulBerryGroupId { get { return this.soul_berry_group_id_; } }
		public int Size { get { return this.size_; } }
		public int ShadowSize { get { return this.shadow_size_; } }
		public int FocusPointX { get { return this.focus_point_x_; } }
		public int FocusPointY { get { return this.focus_point_y_; } }
		public int Version { get { return this.version_; } }
		public int ReleaseFlg { get { return this.release_flg_; } }
	}

}
