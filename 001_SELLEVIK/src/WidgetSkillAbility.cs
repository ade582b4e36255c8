/*
 * Shows a monster's action skill icon, up to three ability icons and a skill pattern that cycles
 * through four orientations. SetUp must run first, since it caches the tween target and finds the
 * ability icons and their lock markers. ShowSkillUI stops the running tween, reads monster and
 * skill master data and fills the icons. When a skill exists, it also shows the first pattern and
 * starts a fade loop that rotates and recolours the pattern each time it fades out.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WidgetSkillAbility : UICommonWidget
{
	[SerializeField]
	private GameObject goAbilityRoot;
	[SerializeField]
	private GameObject goSkillRoot;
	[SerializeField]
	private UITexture comSkillPattern;
	[SerializeField]
	private GameObject goSkillIcon;
	[SerializeField]
	private GameObject goSkillPattern;

	/// <summary>
	/// Sized six, but SetUp fills and ShowSkillUI reads only slots 0 to 2.
	/// </summary>
	private GameObject[]			goAbility = new GameObject[6];
	private UITexture[]			comAbilityTexture = new UITexture[6];
	private GameObject[]			goAbilityLock = new GameObject[6];
	
	private actionSkillMasterData	skill;

	/// <summary>
	/// Pattern step from 1 to 4; RotateSkillPattern uses it and then advances it.
	/// </summary>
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
	

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
	}
	
	public void ShowSkillUI(int monsterId)
	{
		// Stops the tween named by this component's hash code so a fade loop from an earlier
		// monster does not keep running.
		iTween.StopByName(gameObject_,this.GetHashCode().ToString());
		
		monsterMasterData mmd =
			masterDataManager.Instance.getMonsterMasterData(monsterId);
		if(mmd != null)
		{
			skill = masterDataManager.Instance.getActionSkillMasterData (
				mmd.ActionSkillId);	
		}
		
		if(mmd == null)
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
		// Normal abilities with ids above zero are gathered first and counted in undone, and the
		// secret ability follows them. For example ids 5, 0, 7 with secret 9 give [5, 7, 9] and
		// undone = 2.
		List<int> abilType = new List<int>();
		int undone = 0;
		if(mmd.AbilityId1 > 0)
		{
			abilType.Add(mmd.AbilityId1);
		}
		if(mmd.AbilityId2 > 0)
		{
			abilType.Add(mmd.AbilityId2);
		}
		if(mmd.AbilityId3 > 0)
		{
			abilType.Add(mmd.AbilityId3);
		}
		undone = abilType.Count;
		if(mmd.SecretAbilityId1 > 0)
		{
			abilType.Add(mmd.SecretAbilityId1);
		}
	
		goSkillIcon.SetActive(true);
		MonsterManager.SetSkillIconTexture(mmd.ActionSkillId, goSkillIcon.GetComponent<UITexture>());
		
		// Only three icons exist, so an ability past index 2 is not shown; unused icons are hidden
		// and every lock marker is cleared.
		for(int i = 0;i<3;i++)
		{
			goAbilityLock[i].SetActive(false);
			if(i < abilType.Count)
			{
				goAbility[i].SetActive(true);
				comAbilityTexture[i].color = Color.white;
				MonsterManager.SetAbilityIconTexture(abilType[i], 
				                                                 goAbility[i].GetComponent<UITexture>());
			}
			else
			{
				goAbility[i].SetActive(false);
			}
		}
		
		// Entries from index undone onward are the secret ability; they are set white with no
		// lock.
		for(int i = 0; i<abilType.Count && i < 3; i++)
		{
			if(i >= undone)
			{
				comAbilityTexture[i].color = Color.white;
				goAbilityLock[i].SetActive(false);
			}
		}
		
		currentRotation = 1;
		if(skill != null)
		{
			RotateSkillPattern();
			DisplaySkillPattern();
			
			StartAnimation();
		}

		Resources.UnloadUnusedAssets ();
	}

	public void StartAnimation()
	{
		// Fades the pattern alpha from 1 to 0 over 0.3 s after a 1 s delay, then calls
		// OnCompletePuzzlePieceAlphaFadeOut. iTween invokes the handlers by name on gameObject_,
		// and the hash-code name lets ShowSkillUI stop the tween.
		iTween.ValueTo(gameObject_,iTween.Hash("name",this.GetHashCode().ToString(),
		                                       "from", 1,
		                                       "to", 0,
		                                       "time", 0.30f,
		                                       "delay", 1,
		                                       "onupdate", "OnUpdatePuzzlePieceAlpha",
		                                       "onupdatetarget",gameObject_,
		                                       "oncomplete", "OnCompletePuzzlePieceAlphaFadeOut",
		                                       "oncompletetarget", gameObject_
		                                       ));
	}

	public void OnUpdatePuzzlePieceAlpha(float value)
	{
		Color color = comSkillPattern.color;
		color.a = value;
		comSkillPattern.color = color;
	}
	
	public void OnCompletePuzzlePieceAlphaFadeOut()
	{
		RotateSkillPattern();
		DisplaySkillPattern(true);
		// Fades back from 0 to 1 over 0.3 s after a 0.1 s delay and names
		// OnCompletePuzzlePieceAlphaFadeIn as its completion handler.
		iTween.ValueTo(gameObject_,iTween.Hash("name",this.GetHashCode().ToString(),
		                                       "from", 0,
		                                       "to", 1,
		                                       "time", 0.30f,
		                                       "delay", 0.1f,
		                                       "onupdate", "OnUpdatePuzzlePieceAlpha",
		                                       "onupdatetarget",gameObject_,
		                                       "oncomplete", "OnCompletePuzzlePieceAlphaFadeIn",
		                                       "oncompletetarget", gameObject_));
	}

	/// <summary>
	/// Steps 1 and 3 load the base pattern texture, and steps 2 and 4 load the "_a" variant. Step 3
	/// flips goSkillPattern vertically and step 4 mirrors comSkillPattern horizontally, while steps
	/// 1 and 2 reset the scale of goSkillPattern and comSkillPattern respectively. The counter
	/// wraps from 4 back to 1, and the result is always true.
	/// </summary>
	private bool RotateSkillPattern()
	{
		if (currentRotation == 1)
		{
			comSkillPattern.mainTexture =
				AssetManager.LoadTexture("Images/SkillPatterns/" + skill.PuzzleParam ,1,1,
				     TextureFormat.RGBA4444, false, false);
			goSkillPattern.transform.localScale = new Vector3(1, 1, 1);
		}
		else if (currentRotation == 2)
		{
			comSkillPattern.mainTexture =
				AssetManager.LoadTexture("Images/SkillPatterns/" + skill.PuzzleParam+"_a" ,1,1,
				     TextureFormat.RGBA4444, false, false);

			comSkillPattern.transform.localScale = new Vector3(1, 1, 1);
		}
		else if (currentRotation == 3)
		{
			comSkillPattern.mainTexture =
				AssetManager.LoadTexture("Images/SkillPatterns/" + skill.PuzzleParam ,1,1,
				     TextureFormat.RGBA4444, false, false);
			goSkillPattern.transform.localScale = new Vector3(1, -1, 1);
		}
		else
		{
			comSkillPattern.mainTexture =
				AssetManager.LoadTexture("Images/SkillPatterns/" + skill.PuzzleParam+"_a" ,1,1,
				     TextureFormat.RGBA4444, false, false);
			comSkillPattern.transform.localScale = new Vector3(-1, 1, 1);
		}
		
		currentRotation++;
		if (currentRotation == 5)
		{     
			currentRotation = 1;
		}
		return true;
	}
	
	
	private void DisplaySkillPattern(bool presetZeroAlpha = false)
	{
		// Target_attribute is 1-based, so attribute 1 takes skillColors[0]. The current alpha is
		// kept so a running fade is not reset.
		Color color = MonsterManager.skillColors[skill.Target_attribute-1];
		color.a = comSkillPattern.color.a;
		comSkillPattern.color = color;
	}
}
