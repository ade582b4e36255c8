/*
 * Shows a monster's action skills, three ability slots and a skill pattern that cycles through
 * four orientations for each skill in turn. SetUp must run before either Show method, since it
 * caches the tween target and finds the ability icons and lock markers. ShowSkillUI shows one
 * given skill in the middle icon along with the level-1 soul ability. ShowMySkillUI shows an owned
 * monster's skills (up to three), its soul ability for its soul count and an unlocked secret
 * ability. Both draw the first pattern and start a timed loop that advances it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WidgetSkillAbilityCom : UICommonWidget
{
	[SerializeField]
	private GameObject goAbilityRoot;
	[SerializeField]
	private GameObject goSkillRoot;
	[SerializeField]
	private UITexture comSkillPattern;
	[SerializeField]
	private GameObject goSkillIcon;
	/// <summary>
	/// Holds the three skill icons, indexed the same as skill.
	/// </summary>
	[SerializeField]
	private GameObject[] goSkillIcons;
	[SerializeField]
	private GameObject goSkillPattern;
	
	private GameObject[] goAbility = new GameObject[3];
	private UITexture[] comAbilityTexture = new UITexture[3];
	private GameObject[] goAbilityLock = new GameObject[3];
	private int[] skillUnlockNum = new int[3]{-1,-1,-1};
	private actionSkillMasterData skill_o;
	/// <summary>
	/// The pattern loop reads only slots 0 to skillCount-1.
	/// </summary>
	private actionSkillMasterData[] skill = new actionSkillMasterData[3];
	
	int currentRotation = 1;
	
	GameObject gameObject_;
	
	public void SetUp()
	{
		gameObject_ = gameObject;		
		Transform AbilityRoot = goAbilityRoot.transform;
		for(int i = 0; i < 3; i++)
		{			
			goAbility[i] = AbilityRoot.FindChild("AbilityIcon_" + i).gameObject;
			comAbilityTexture[i] = goAbility[i].GetComponent<UITexture>();
			goAbilityLock[i] = AbilityRoot.FindChild("AbilityIcon_" + i + "/Lock").gameObject;
		}
		
	}
	
	/// <summary>
	/// gachaMode is true after ShowSkillUI and false after ShowMySkillUI, and changeicon greys and
	/// highlights the skill icons only when it is false. currentSkill picks the skill whose pattern
	/// is shown.
	/// </summary>
	bool gachaMode;
	int skillCount;
	int currentSkill;
	
	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
	}
	
	public void ShowSkillUI(int monsterId, int showSkillId = 0)
	{
		gachaMode = true;
		// Either id at zero hides the skill and ability roots and returns.
		if(monsterId == 0 || showSkillId == 0)
		{
			goSkillRoot.SetActive(false);
			goAbilityRoot.SetActive(false);
			goSkillIcon.SetActive(false);
			return ;
		} else {
			goSkillRoot.SetActive(true);
			goAbilityRoot.SetActive(true);
			goSkillIcon.SetActive(true);
		}

		iTween.StopByName(gameObject_,this.GetHashCode().ToString());
		monsterMasterData mmd =
			masterDataManager.Instance.getMonsterMasterData(monsterId);
		if(mmd != null)
		{
			skill[0] = masterDataManager.Instance.getActionSkillMasterData(showSkillId);									
			
			
			if(skill[0] == null)
			{
				goSkillRoot.SetActive(false);
				goAbilityRoot.SetActive(false);
				goSkillIcon.SetActive(false);
				return ;
			}
		
			// Only one skill is shown here, so skillCount is 1 and the loop reads skill[0] alone.
			// skill[1] and skill[2] may still hold values from an earlier ShowMySkillUI call. The
			// icon goes in the middle slot.
			skillCount = 1;
			MonsterManager.SetSkillIconTexture(skill[0].SkillID, goSkillIcons[1].GetComponent<UITexture>());
			goSkillIcons[0].SetActive(false);
			goSkillIcons[1].SetActive(true);
			goSkillIcons[1].GetComponent<UITexture>().color = Color.white;
			goSkillIcons[2].SetActive(false);
		}
		else
		{
			goSkillRoot.SetActive(false);
			goAbilityRoot.SetActive(false);
			goSkillIcon.SetActive(false);
			return ;
		}
		
		
		changeicon();
		
		// mmd is non-null here; an unknown monster id hides the panel above.
		int abilityId = mmd.AbilityId;
		
		abilityMasterData amd = masterDataManager.Instance.getAbilityMasterData(abilityId);
		
		// Slot 0 shows the monster's ability icon when it exists. Otherwise its lock marker
		// appears only if the evolved form has an ability, and both stay hidden when there is no
		// evolution.
		if(amd != null)
		{
			goAbility[0].SetActive(true);
			goAbilityLock[0].SetActive(false);
			MonsterManager.SetAbilityIconTexture(amd.AbilityId, goAbility[0].GetComponent<UITexture>());
		}
		else
		{
			int evolveId = mmd.EvolutionAfterID;
			goAbility[0].SetActive(false);
			goAbilityLock[0].SetActive(false);
			if(evolveId != 0)
			{
				monsterMasterData afterMsd = masterDataManager.Instance.getMonsterMasterData(evolveId);			
				if(afterMsd != null && afterMsd.AbilityId != 0)
				{
					goAbility[0].SetActive(false);
					goAbilityLock[0].SetActive(true);
				}
			}
			else
			{
				goAbility[0].SetActive(false);
				goAbilityLock[0].SetActive(false);
			}
		}
		
	
		// Slot 1 uses the soul ability at level 1; without one, its lock marker shows when growth
		// data for a next level exists. Slot 2 stays hidden on this path.
		AbilityTable.AbilityData sam = masterDataManager.Instance.getSoulAbilityMasterData(monsterId,1);

		if(sam != null)
		{
			goAbility[1].SetActive(true);
			goAbilityLock[1].SetActive(false);
			MonsterManager.SetAbilityIconTexture(sam.AbilityId, goAbility[1].GetComponent<UITexture>());
		}
		else
		{
			abilityGrowthMasterData nAgmd = masterDataManager.Instance.getNextAbilityGrowthMasterData(monsterId,1);			
			if(nAgmd != null)
			{
				goAbility[1].SetActive(false);
				goAbilityLock[1].SetActive(true);
			}
			else
			{
				goAbility[1].SetActive(false);
				goAbilityLock[1].SetActive(false);
			}
		}
		goAbility[2].SetActive(false);
		goAbilityLock[2].SetActive(false);
		
		currentRotation = 1;
		RotateSkillPattern();
		DisplaySkillPattern();
		
		StartAnimation();
		
		Resources.UnloadUnusedAssets ();
		
	
	}
	
	public void ShowMySkillUI(userMonsterData monster)
	{
		gachaMode =false;
		if(monster == null || monster.MonsterId == 0)
		{
			goSkillRoot.SetActive(false);
			goAbilityRoot.SetActive(false);
			goSkillIcon.SetActive(false);
			return ;
		} else {
			goSkillRoot.SetActive(true);
			goAbilityRoot.SetActive(true);
			goSkillIcon.SetActive(true);
		}
		
		iTween.StopByName(gameObject_,this.GetHashCode().ToString());
		monsterMasterData mmd =
			masterDataManager.Instance.getMonsterMasterData(monster.MonsterId);
		if(mmd != null)
		{
			skill[0] = masterDataManager.Instance.getActionSkillMasterData(
				masterDataManager.Instance.getMonsterMasterData(monster.MonsterId).ActionSkillId1);
			skill[1] = masterDataManager.Instance.getActionSkillMasterData(
				masterDataManager.Instance.getMonsterMasterData(monster.MonsterId).ActionSkillId2);
			skill[2] = masterDataManager.Instance.getActionSkillMasterData(
				masterDataManager.Instance.getMonsterMasterData(monster.MonsterId).ActionSkillId3);	
			// Counts the non-null skills. The rotation walks skill[0] to skill[skillCount-1], so
			// it expects the non-null skills in the lowest slots; for example, skills in slots 0
			// and 1 give skillCount 2.
			skillCount = 0;
			for(int i = 0; i<skill.Length;i++)
			{
				if(skill[i]!=null)
				{
					skillCount++;
				}
			}
			for(int i=0;i<skill.Length;i++)
			{
				if(skill[i]!=null)
				{
					goSkillIcons[i].SetActive(true);
					if(i == 0)
					{
						MonsterManager.SetSkillIconTexture(mmd.ActionSkillId1, goSkillIcons[i].GetComponent<UITexture>());						
					}
					else if(i == 1)
					{
						MonsterManager.SetSkillIconTexture(mmd.ActionSkillId2, goSkillIcons[i].GetComponent<UITexture>());						
					}
					else
					{
						MonsterManager.SetSkillIconTexture(mmd.ActionSkillId3, goSkillIcons[i].GetComponent<UITexture>());
						
					}
				}
				else
				{
					goSkillIcons[i].SetActive(false);
				}
			}
		}
		else
		{
			goSkillRoot.SetActive(false);
			goAbilityRoot.SetActive(false);
			goSkillIcon.SetActive(false);
			return ;
		}
		
		
		changeicon();
		
		int abilityId = mmd.AbilityId;

		abilityMasterData amd = masterDataManager.Instance.getAbilityMasterData(abilityId);
		
		if(amd != null)
		{
			goAbility[0].SetActive(true);
			goAbilityLock[0].SetActive(false);
			MonsterManager.SetAbilityIconTexture(amd.AbilityId, goAbility[0].GetComponent<UITexture>());
		}
		else
		{
			// Here the evolution id comes from the owned monster, not the master data.
			int evolveId = monster.EvolutionAfterID;
			goAbility[0].SetActive(false);
			goAbilityLock[0].SetActive(false);
			if(evolveId != 0)
			{
				monsterMasterData afterMsd = masterDataManager.Instance.getMonsterMasterData(evolveId);			
				if(afterMsd != null && afterMsd.AbilityId != 0)
				{
					goAbility[0].SetActive(false);
					goAbilityLock[0].SetActive(true);
				}
			}
			else
			{
				goAbility[0].SetActive(false);
				goAbilityLock[0].SetActive(false);
			}
		}
		
		
		// Uses the monster's current soul count; when no ability exists at that count, the lock
		// marker shows if growth data for a next step exists.
		AbilityTable.AbilityData sam = masterDataManager.Instance.getSoulAbilityMasterData(monster.MonsterId, monster.Souls);
		
		if(sam != null)
		{
			goAbility[1].SetActive(true);
			goAbilityLock[1].SetActive(false);
			MonsterManager.SetAbilityIconTexture(sam.AbilityId, goAbility[1].GetComponent<UITexture>());
		}
		else
		{
			int soulNum = monster.Souls;			
			abilityGrowthMasterData nAgmd = masterDataManager.Instance.getNextAbilityGrowthMasterData(monster.MonsterId, soulNum);
			
			if(nAgmd != null)
			{
				goAbility[1].SetActive(false);
				goAbilityLock[1].SetActive(true);
			}
			else
			{
				goAbility[1].SetActive(false);
				goAbilityLock[1].SetActive(false);
			}
		}
		
		
		int secretAbilityId = mmd.SecretAbilityId1;
		
		abilityMasterData sadmd = masterDataManager.Instance.getAbilityMasterData(secretAbilityId);
		// The secret ability icon shows only when its master data exists and MonsterManager
		// reports it unlocked for this monster; slot 2 never shows a lock marker.
		if(sadmd != null)
		{
			if(MonsterManager.IsAbilityUnlocked(monster, mmd.SecretAbilityId1))
			{
				goAbility[2].SetActive(true);
				goAbilityLock[2].SetActive(false);
				MonsterManager.SetAbilityIconTexture(sadmd.AbilityId, goAbility[2].GetComponent<UITexture>());
			}
			else
			{
				goAbility[2].SetActive(false);
				goAbilityLock[2].SetActive(false);
			}
		}
		else
		{
			goAbility[2].SetActive(false);
			goAbilityLock[2].SetActive(false);
		}
		
		currentRotation = 1;
		RotateSkillPattern();
		DisplaySkillPattern();
		
		StartAnimation();
		
		Resources.UnloadUnusedAssets ();
	}
	
	public void StartAnimation()
	{
		// The update handler is empty, so this tween changes no alpha and only times the loop:
		// after a 1 s delay and 0.3 s it calls OnCompletePuzzlePieceAlphaFadeOut2.
		iTween.ValueTo(gameObject, iTween.Hash("name",this.GetHashCode().ToString(),
		                                       "from", 1,
		                                       "to", 0,
		                                       "time", 0.30f,
		                                       "delay", 1,
		                                       "onupdate", "OnUpdatePuzzlePieceAlpha2",
		                                       "onupdatetarget",gameObject,
		                                       "oncomplete", "OnCompletePuzzlePieceAlphaFadeOut2",
		                                       "oncompletetarget",  gameObject
		                                       ));
	}

	public void OnUpdatePuzzlePieceAlpha2(float value)
	{
	}
	
	/// <summary>
	/// Advances the pattern, then waits 0.1 s plus 0.3 s before OnCompletePuzzlePieceAlphaFadeIn2,
	/// which waits another 1.3 s before calling this method again. Each pattern step therefore
	/// stays about 1.7 s, and the loop runs until StopByName is called with the hash-code name.
	/// </summary>
	public void OnCompletePuzzlePieceAlphaFadeOut2()
	{
		RotateSkillPattern();
		DisplaySkillPattern(true);
		iTween.ValueTo(gameObject, iTween.Hash("name",this.GetHashCode().ToString(),
		                                       "from", 0,
		                                       "to", 1,
		                                       "time", 0.30f,
		                                       "delay", 0.1f,
		                                       "onupdate", "OnUpdatePuzzlePieceAlpha2",
		                                       "onupdatetarget",gameObject,
		                                       "oncomplete", "OnCompletePuzzlePieceAlphaFadeIn2",
		                                       "oncompletetarget", gameObject));
	}

	
	public void OnCompletePuzzlePieceAlphaFadeIn2()
	{
		iTween.ValueTo(gameObject, iTween.Hash("name",this.GetHashCode().ToString(),
		                                       "from", 1,
		                                       "to", 0,
		                                       "time", 0.30f,
		                                       "delay", 1,
		                                       "onupdate", "OnUpdatePuzzlePieceAlpha2",
		                                       "onupdatetarget",gameObject,
		                                       "oncomplete", "OnCompletePuzzlePieceAlphaFadeOut2",
		                                       "oncompletetarget",  gameObject
		                                       ));
	}
	
	/// <summary>
	/// Highlights the current skill icon first. If currentSkill is not below skillCount, both it
	/// and currentRotation are set to 0. For example, currentSkill can be 2 after a three-skill
	/// monster when a gacha call sets skillCount to 1. A rotation of 0 takes the final else branch
	/// and then becomes 1.
	/// </summary>
	private bool RotateSkillPattern()
	{
		changeicon();				
		if(currentSkill >= skillCount)
		{
			currentSkill = 0;
			currentRotation = 0;
		}
		
		// Steps 1 and 3 pass false to SetSkillPatternTexture and steps 2 and 4 pass true; steps 3
		// and 4 turn the pattern 180 degrees about z, since down and left hold the same angle.
		if (currentRotation == 1)
		{
			MonsterManager.SetSkillPatternTexture(skill[currentSkill].SkillID,comSkillPattern,false);
			goSkillPattern.transform.localEulerAngles = Vector3.zero;
		}
		else if (currentRotation == 2)
		{
			MonsterManager.SetSkillPatternTexture(skill[currentSkill].SkillID,comSkillPattern,true);
			goSkillPattern.transform.localEulerAngles = Vector3.zero;
		}
		else if (currentRotation == 3)
		{
			MonsterManager.SetSkillPatternTexture(skill[currentSkill].SkillID,comSkillPattern,false);
			goSkillPattern.transform.localEulerAngles = down;
		}
		else
		{
			MonsterManager.SetSkillPatternTexture(skill[currentSkill].SkillID,comSkillPattern, true);
		
			goSkillPattern.transform.localEulerAngles=left;
		}
		
		// After step 4 the counter wraps to 1 and the next skill is taken, wrapping at skillCount:
		// with two skills, skill 0 runs steps 1 to 4, then skill 1, then skill 0 again.
		currentRotation++;
		if (currentRotation >= 5)
		{     
			currentRotation = 1;
			currentSkill++;
			if(currentSkill >= skillCount)currentSkill =0;
		}
		return true;
	}
	Vector3 down = new Vector3(0,0,180);
	Vector3 left = new Vector3(0,0,180);

	void changeicon()
	{
		if(!gachaMode)
		{
			// Greys the first skillCount icons, then whitens the current one; skillCount 3 with
			// currentSkill 1 leaves icons 0 and 2 grey.
			for(int c=0;c<skillCount;c++)
			{
				goSkillIcons[c].GetComponent<UITexture>().color = Color.grey;
			}
			goSkillIcons[currentSkill].GetComponent<UITexture>().color = Color.white;
		}
	}
	/// <summary>
	/// One colour per target attribute 1 to 5; because the field is serialized, values set in the
	/// inspector replace these defaults.
	/// </summary>
	[SerializeField]
	Color[] skillColors = new Color[5]
	{new Color32(255,0,0,255),
		new Color32(0,168,255,255),
		new Color32(0,211,00,255),
		new Color32(255,225,0,255),
		new Color32(210,100,255,255)
	};
	private void DisplaySkillPattern(bool presetZeroAlpha = false)
	{
		// Uses the current skill's attribute colour while keeping the existing alpha.
		Color color = skillColors[skill[currentSkill].Target_attribute-1];
		color.a = comSkillPattern.color.a;
		comSkillPattern.color = color;
	}

}
