/*
 * Shows one monster's master data: name, stats at max level, rarity, soul limit, image, a skill
 * widget and a particle aura. Awake instantiates the aura prefab and caches the panels. Initialize
 * with data reads "monster:MonsterData", fills the view through SetBaseMonsterInfo, and creates or
 * reinitializes the skill widget. Initialize with null data only creates the skill widget. Update
 * does three jobs: it keeps panel depths stacked on the window's panel, sets up the aura once the
 * open animation has played and stopped, and keeps aura render queues just above each panel's draw
 * calls. Hide deactivates the aura.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModalMonsterInfoDefault : UIWindow
{
	private monsterMasterData monster;

	private monsterMasterData pMasterEvo;

	[SerializeField]
	private UILabel comMonsterName;

	[SerializeField]
	private UILabel comMonsterIndex;

	[SerializeField]
	private UILabel comMonsterLevel;

	public UISprite comAttribute;

	public UISprite comSpecies;

	[SerializeField]
	private UILabel comHP;

	[SerializeField]
	private UILabel comAttack;

	[SerializeField]
	private UILabel comSoulNum;

	[SerializeField]
	private UITexture comMonsterTexture;

	[SerializeField]
	private Transform comMonsterParent;

	private GameObject _gameobject;

	private MonsterAuraCombo FX_MonsterAura;

	private Vector3 auraBaseScale;

	private float[] auraBaseValues;

	private ParticleSystemSetRenderQueue comAuraFront;

	private ParticleSystemSetRenderQueue comAuraMiddle;

	private ParticleSystemSetRenderQueue comAuraBottom;

	public UISprite[] comRarityStars = new UISprite[7];

	public UISprite[] comRarityStarsBlank = new UISprite[7];

	public GameObject[] goRarityBG = new GameObject[7];

	private Transform bgAnchor;

	private UISprite[,] skillPattern_base;

	private UISprite[,] skillPattern_figure;

	private UIBase m_skillWidget;

	private WidgetSkillComponent WSC;

	private bool auraOffMode;

	private bool renderQueueChanged;

	private UIPanel frontPanel;

	private UIPanel middlePanel;

	private UIPanel bgPanel;

	private UIPanel skillPanel;

	private UIPanel rightInfoPanel;

	private UIPanel leftInfoPanel;

	private UIWidget baseWidget;

	private bool auraDisplayed;

	private bool readyToDisplayAura;

	private int lastFrontPanelRenderQueue;

	private void Awake()
	{
		bgAnchor = base.transform.FindChild("wrap/BG");
		_gameobject = base.gameObject;
		// One aura instance is made per window here and reused across Initialize calls; Hide only
		// deactivates it.
		GameObject gameObject = UnityEngine.Object.Instantiate(AssetManager.LoadGameObject("Effects/UI/MonsterAuraCombo", string.Empty, typeof(GameObject))) as GameObject;
		FX_MonsterAura = gameObject.GetComponent<MonsterAuraCombo>();
		comAuraFront = FX_MonsterAura.transform.FindChild("Front").GetComponent<ParticleSystemSetRenderQueue>();
		comAuraMiddle = FX_MonsterAura.transform.FindChild("Middle").GetComponent<ParticleSystemSetRenderQueue>();
		comAuraBottom = FX_MonsterAura.transform.FindChild("Bottom").GetComponent<ParticleSystemSetRenderQueue>();
		frontPanel = comMonsterTexture.parent.GetComponent<UIPanel>();
		bgPanel = base.transform.FindChild("wrap/BGPanel").GetComponent<UIPanel>();
		leftInfoPanel = base.transform.FindChild("wrap/WidgetMonsterStatus/Wrap/StatusRight").GetComponent<UIPanel>();
		rightInfoPanel = base.transform.FindChild("wrap/WidgetMonsterStatus/Wrap/StatusLeft").GetComponent<UIPanel>();
		skillPanel = base.transform.FindChild("SkillInfo").GetComponent<UIPanel>();
		middlePanel = base.transform.FindChild("wrap").GetComponent<UIPanel>();
		baseWidget = GetComponent<UIWidget>();
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		renderQueueChanged = false;
		// With null data no monster is shown; only the skill widget is created, once.
		if (data == null)
		{
			if (m_skillWidget == null)
			{
				m_skillWidget = UIManager.LoadCommonWidget("WidgetSkillComponent", null, base.transform.FindChild("SkillInfo").transform);
				WSC = m_skillWidget.GetComponent<WidgetSkillComponent>();
				m_skillWidget.transform.localScale = Vector3.one;
			}
		}
		else
		{
			InitializeDictionary(data);
			pMasterEvo = null;
			SetBaseMonsterInfo(monster.MonsterId);
			// Clearing both flags makes Update set the aura up again after this opening's
			// animation.
			auraDisplayed = false;
			readyToDisplayAura = false;
			// The skill widget gets this monster's id with zero soul count and zero user monster
			// id, and is anchored to the BG child.
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("monster:monsterID", monster.MonsterId);
			dictionary.Add("monster:MonsterSoulNum", 0);
			dictionary.Add("monster:UserMonsterID", 0);
			dictionary.Add("AnchorTransform", bgAnchor);
			dictionary.Add("TurnOffAnimation", true);
			if (m_skillWidget == null)
			{
				m_skillWidget = UIManager.LoadCommonWidget("WidgetSkillComponent", dictionary, base.transform.FindChild("SkillInfo").transform);
				m_skillWidget.transform.localScale = Vector3.one;
			}
			else
			{
				m_skillWidget.Initialize(dictionary, null);
				m_skillWidget.transform.localScale = Vector3.one;
			}
			if (auraOffMode)
			{
				FX_MonsterAura.gameObject.SetActive(false);
			}
			else
			{
				FX_MonsterAura.gameObject.SetActive(true);
			}
		}
	}

	private void SetBaseMonsterInfo(int monsterId)
	{
		monsterMasterData monsterMasterData = monster;
		comMonsterName.text = monsterMasterData.MonsterName;
		comMonsterIndex.text = "No." + monsterMasterData.MonsterCollectionId;
		// Level, HP and attack are all shown at the monster's MaxLevel.
		comMonsterLevel.text = monster.MaxLevel.ToString();
		comAttribute.spriteName = "MonsterAttribute_" + monsterMasterData.Attribute;
		comSpecies.spriteName = "MonsterSpecies_" + monsterMasterData.Tribe;
		comHP.text = CalcMonster.CalcHp(monster.MonsterId, monster.MaxLevel).ToString();
		comAttack.text = CalcMonster.CalcAttack(monster.MonsterId, monster.MaxLevel).ToString();
		int soulLimit = masterDataManager.Instance.getSoulLimit(monsterMasterData.MonsterId);
		comSoulNum.text = soulLimit.ToString();
		int rare = getLastEvoMonster().Rare;
		// Only the background at index Rare - 1 is shown, e.g. Rare 3 turns on goRarityBG[2]; a
		// Rare of 0 or above 7 shows none.
		for (int i = 0; i < 7; i++)
		{
			if (i == monsterMasterData.Rare - 1)
			{
				goRarityBG[i].SetActive(true);
			}
			else
			{
				goRarityBG[i].SetActive(false);
			}
		}
		// Follows EvolutionAfterID to the final form and stops at 0 or when the chain returns to
		// the start, e.g. 10→11→12 then 0 ends with 12.
		int num = monsterMasterData.MonsterId;
		int evolutionAfterID = monsterMasterData.EvolutionAfterID;
		while (evolutionAfterID != 0 && evolutionAfterID != monsterMasterData.MonsterId)
		{
			num = evolutionAfterID;
			monsterMasterData monsterMasterData2 = masterDataManager.Instance.getMonsterMasterData(num);
			evolutionAfterID = monsterMasterData2.EvolutionAfterID;
		}
		monsterMasterData monsterMasterData3 = masterDataManager.Instance.getMonsterMasterData(num);
		// Filled stars count the current Rare, blank stars the final form's Rare, e.g. Rare 3
		// whose final form is Rare 5 shows 3 filled and 5 blank.
		for (int j = 0; j < comRarityStars.Length; j++)
		{
			comRarityStars[j].gameObject.SetActive(j < monsterMasterData.Rare);
		}
		for (int k = 0; k < comRarityStarsBlank.Length; k++)
		{
			comRarityStarsBlank[k].gameObject.SetActive(k < monsterMasterData3.Rare);
		}
		LoadMonsterImage();
	}

	private void LoadMonsterImage()
	{
		// The id is padded to four digits, e.g. 42 gives "monster_0042". If the image is not
		// local, the asset bundle is requested; Success applies the texture and Fail leaves it
		// unchanged.
		string str = "Images/QuestMonster/monster_" + monster.MonsterId.ToString("D4");
		if (!AssetManager.IsImageExists(str))
		{
			List<int> list = new List<int>();
			list.Add(monster.MonsterId);
			APIAccessParameter aPIAccessParameter = new APIAccessParameter();
			aPIAccessParameter.m_naMonsterIdsForConsume = list.ToArray();
			APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "Success", "Fail", aPIAccessParameter);
		}
		else
		{
			MonsterManager.SetMonsterTexture(monster.MonsterId, comMonsterTexture);
		}
	}

	private void Success()
	{
		MonsterManager.SetMonsterTexture(monster.MonsterId, comMonsterTexture);
	}

	private void Fail()
	{
	}

	private monsterMasterData getLastEvoMonster()
	{
		if (monster == null)
		{
			Debug.LogError("not initialized Base Monster");
		}
		else if (pMasterEvo == null)
		{
			// Cached per window instance; Initialize clears pMasterEvo for each new monster.
			int lastEvolutionMonsterId = MonsterManager.GetLastEvolutionMonsterId(monster.MonsterId, 3);
			pMasterEvo = masterDataManager.Instance.getMonsterMasterData(lastEvolutionMonsterId);
		}
		return pMasterEvo;
	}

	private void InitializeDictionary(Dictionary<string, object> data)
	{
		if (data.ContainsKey("monster:MonsterData"))
		{
			monster = (data["monster:MonsterData"] as monsterMasterData);
		}
		else
		{
			monster = null;
			Debug.LogError("not initialized Base Monster");
		}
		if (data.ContainsKey("auraOff"))
		{
			auraOffMode = true;
		}
		else
		{
			auraOffMode = false;
		}
	}

	public void SetupMonsterAura()
	{
		// A zero MonsterId gets no aura.
		if (monster.MonsterId == 0)
		{
			return;
		}
		FX_MonsterAura.transform.parent = comMonsterTexture.transform;
		// The base scale is captured only on the first setup, while auraBaseValues is still null.
		// Later setups therefore scale from the prefab's original scale instead of compounding.
		if (auraBaseValues == null)
		{
			auraBaseScale = FX_MonsterAura.transform.localScale;
		}
		Vector3 localScale = auraBaseScale;
		FX_MonsterAura.transform.localScale = Vector3.one;
		FX_MonsterAura.transform.localPosition = Vector3.zero;
		// Multiplier x is the monster parent's x scale, e.g. base scale 2 with x 0.8 gives 1.6.
		float x = comMonsterParent.localScale.x;
		FX_MonsterAura.transform.localScale = localScale * x;
		ParticleSystem[] componentsInChildren = FX_MonsterAura.GetComponentsInChildren<ParticleSystem>();
		ParticleSystem[] array = componentsInChildren;
		if (auraBaseValues == null)
		{
			// Each particle system stores three originals at i*3, i*3+1 and i*3+2: startSize,
			// startSpeed and gravityModifier. Each setup reapplies these times x, which relies on
			// the particle system count staying the same between calls.
			auraBaseValues = new float[array.Length * 3];
			for (int i = 0; i < array.Length; i++)
			{
				auraBaseValues[i * 3] = array[i].startSize;
				auraBaseValues[i * 3 + 1] = array[i].startSpeed;
				auraBaseValues[i * 3 + 2] = array[i].gravityModifier;
			}
		}
		int baseIndex = 0;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.startSize = auraBaseValues[baseIndex++] * x;
			particleSystem.startSpeed = auraBaseValues[baseIndex++] * x;
			particleSystem.gravityModifier = auraBaseValues[baseIndex++] * x;
		}
		UIUtil.RecursiveLayerChange(FX_MonsterAura.transform, LayerMask.NameToLayer("2DNoBlur"));
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(monster.MonsterId);
		// Size codes 1, 2 and 4 map to Small, Med and Big; any other code keeps Med.
		MonsterAuraCombo.AuraSize size = MonsterAuraCombo.AuraSize.Med;
		switch (monsterMasterData.Size)
		{
		case 1:
			size = MonsterAuraCombo.AuraSize.Small;
			break;
		case 2:
			size = MonsterAuraCombo.AuraSize.Med;
			break;
		case 4:
			size = MonsterAuraCombo.AuraSize.Big;
			break;
		}
		MonsterAuraCombo.AuraLevel level = MonsterAuraCombo.AuraLevel.None;
		// Ratio of this MaxLevel to the final form's. For example, 40/80 = 0.5 gives Strong, below
		// 0.35 gives Normal, and 1 or more gives Strongest. A MaxLevel under 2 gives None whatever
		// the ratio.
		float num = (float)monster.MaxLevel / (float)getLastEvoMonster().MaxLevel;
		if (monster.MaxLevel < 2)
		{
			level = MonsterAuraCombo.AuraLevel.None;
		}
		else if (num < 0.15)
		{
			level = MonsterAuraCombo.AuraLevel.Normal;
		}
		else if (num < 0.35)
		{
			level = MonsterAuraCombo.AuraLevel.Normal;
		}
		else if (num < 0.65)
		{
			level = MonsterAuraCombo.AuraLevel.Strong;
		}
		else if (num < 1.0)
		{
			level = MonsterAuraCombo.AuraLevel.Stronger;
		}
		else
		{
			level = MonsterAuraCombo.AuraLevel.Strongest;
		}
		// Attributes 1 to 5 pick a colour; any other value stays Red.
		MonsterAuraCombo.AuraColor color = MonsterAuraCombo.AuraColor.Red;
		switch (monsterMasterData.Attribute)
		{
		case 1:
			color = MonsterAuraCombo.AuraColor.Red;
			break;
		case 2:
			color = MonsterAuraCombo.AuraColor.Blue;
			break;
		case 3:
			color = MonsterAuraCombo.AuraColor.Green;
			break;
		case 4:
			color = MonsterAuraCombo.AuraColor.Yellow;
			break;
		case 5:
			color = MonsterAuraCombo.AuraColor.Purple;
			break;
		}
		int flag = 0;
		MonsterAuraCombo.AwakenLevel awakenLevel = MonsterAuraCombo.AwakenLevel.None;
		switch (flag)
		{
		case 0:
			awakenLevel = MonsterAuraCombo.AwakenLevel.None;
			break;
		case 1:
		case 2:
		case 3:
			awakenLevel = MonsterAuraCombo.AwakenLevel.Hyper;
			break;
		}
		FX_MonsterAura.SetAura(size, level, awakenLevel, color);
	}

	public void Update()
	{
		// Depths stack on the window panel: skill +3, front +2, middle and info +1, background +0.
		// They are reapplied on the first frame after Initialize and whenever the front panel
		// falls below the window panel.
		UIPanel panel = baseWidget.panel;
		if ((bool)panel && (frontPanel.depth < panel.depth || !renderQueueChanged))
		{
			int depth = panel.depth;
			skillPanel.depth = depth + 3;
			frontPanel.depth = depth + 2;
			middlePanel.depth = depth + 1;
			leftInfoPanel.depth = depth + 1;
			rightInfoPanel.depth = depth + 1;
			bgPanel.depth = depth;
			renderQueueChanged = true;
		}
		// The aura waits until the open animation has been seen playing and then stopped, so it is
		// set up once per Initialize.
		if (m_animation.IsPlaying(m_OpenAnimation.name))
		{
			readyToDisplayAura = true;
		}
		if (!auraDisplayed && !m_animation.IsPlaying(m_OpenAnimation.name) && readyToDisplayAura)
		{
			SetupMonsterAura();
			auraDisplayed = true;
		}
		// Queues are recomputed only when the front panel's starting queue changes. Each aura
		// layer goes one past its panel's draw calls, e.g. start 3000 with 2 draw calls gives
		// 3003.
		if (middlePanel != null && auraDisplayed && lastFrontPanelRenderQueue != frontPanel.startingRenderQueue)
		{
			comAuraFront.UpdateRenderQueue(frontPanel.startingRenderQueue + frontPanel.drawCalls.Count + 1);
			comAuraMiddle.UpdateRenderQueue(middlePanel.startingRenderQueue + middlePanel.drawCalls.Count + 1);
			comAuraBottom.UpdateRenderQueue(bgPanel.startingRenderQueue + bgPanel.drawCalls.Count + 1);
			lastFrontPanelRenderQueue = frontPanel.startingRenderQueue;
		}
	}

	public override void OnFinal()
	{
		base.OnFinal();
	}

	public override void Hide()
	{
		FX_MonsterAura.gameObject.SetActive(false);
		// Stops the iTween named by this component's hash code before the window hides.
		iTween.StopByName(base.gameObject, base.GetHashCode().ToString());
		base.Hide();
	}
}
