/*
 * Runs the monster evolution screen: Initialize loads the base and evolved monster IDs and sets up
 * textures, altars and soul platform, Start builds the burst effect and tints the effects by
 * attribute, and the Animator drives the sequence. The public methods StartEvolveLoop, FillMana,
 * ChangeMonster, EvolveFlash, ShowStars and EndEvolve only set timers, animator parameters or
 * effects; Update turns the two timers into mana fill and loop strength. EndEvolve starts a
 * coroutine that shows a result modal, waits for it to close, may show a REVIEW_REQUEST message,
 * and then moves to ScreenMonsterManage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenEvolve : UIScreen
{
	/// <summary>
	/// The declared order (Red 0, Yellow 1, Green 2, Blue 3, Purple 4) is the index into manaColors
	/// and effectColors, so both arrays need at least five entries in this order.
	/// </summary>
	public enum EffectColor
	{
		Red,
		Yellow,
		Green,
		Blue,
		Purple
	}

	private const float evolveDuration = 2f;

	private const float manaDuration = 1.8f;

	public UITexture monsterTexture;

	public UITexture evolvedMonsterTexture;

	public UITexture itemTexture;

	public GameObject[] altars;

	[SerializeField]
	private UITexture m_soulPlatform;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private UISprite[] manaSprites;

	private int monsterID;

	private int evolveMonsterID;

	private float evolveTimer;

	private float manaTimer;

	/// <summary>
	/// TweenColor on monsterTexture's object, kept disabled until ChangeMonster enables it.
	/// </summary>
	private TweenColor endFadeTween;

	[SerializeField]
	private ParticleColorChange evolveEffectColorChange;

	[SerializeField]
	private Color[] effectColors;

	[SerializeField]
	private Color[] manaColors;

	[SerializeField]
	private GameObject burstEffectPrefab;

	[SerializeField]
	private Transform burstEffectParent;

	private GameObject burstEffect;

	/// <summary>
	/// Set by Initialize before Start passes it to the animator as "IsShowEvolved".
	/// </summary>
	private bool isShowEvolved;

	private int evolutionId;

	[SerializeField]
	private GameObject rarityStarsPrefab;

	private RarityStars rareStars;

	private void Awake()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(rarityStarsPrefab);
		gameObject.transform.parent = base.transform;
		rareStars = gameObject.gameObject.GetComponent<RarityStars>();
		Debug.Log("rarityStars " + rareStars);
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// Both IDs are cast straight from data, so the caller must supply "MonsterID" and
		// "EvolveMonsterID" as ints.
		monsterID = (int)data["MonsterID"];
		evolveMonsterID = (int)data["EvolveMonsterID"];
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(monsterID);
		MonsterManager.SetMonsterTexture(monsterID, monsterTexture);
		MonsterManager.SetEvolutionMaterialIconTexture(monsterMasterData.MaterialId, itemTexture);
		int rare = masterDataManager.Instance.getMonsterMasterData(monsterID).Rare;
		// Only the altar whose index is rarity minus one stays active; rarity 3 leaves just
		// altars[2] on, and a rarity outside 1 to 7 turns all of them off. altars needs at least
		// seven entries.
		for (int i = 0; i < 7; i++)
		{
			if (rare == i + 1)
			{
				altars[i].SetActive(true);
			}
			else
			{
				altars[i].SetActive(false);
			}
		}
		userMonsterData userMonsterData = masterDataManager.Instance.userMonster.GetUserMonsterData(evolveMonsterID);
		if (userMonsterData != null)
		{
			MonsterManager.SetMonsterSoulPlatform(userMonsterData.Attribute, userMonsterData.Souls, userMonsterData.Rarity, m_soulPlatform);
		}
		base.Initialize(data, cb);
		int lastEvolutionMonsterId = MonsterManager.GetLastEvolutionMonsterId(monsterMasterData.MonsterId);
		// True only when the chain goes at least two steps past this monster: for A→B→C evolving
		// A, the last ID is C, which is neither B nor A, so C is shown in evolvedMonsterTexture.
		if (lastEvolutionMonsterId != monsterMasterData.EvolutionAfterID && lastEvolutionMonsterId != monsterMasterData.MonsterId)
		{
			isShowEvolved = true;
			evolutionId = lastEvolutionMonsterId;
			ShowEvolvedMonster();
		}
	}

	private void Start()
	{
		endFadeTween = monsterTexture.gameObject.GetComponent<TweenColor>();
		endFadeTween.enabled = false;
		// Reads monsterID, so it relies on Initialize having run before Start.
		SetEffectColor();
		burstEffect = UnityEngine.Object.Instantiate(burstEffectPrefab);
		burstEffect.transform.parent = burstEffectParent.transform;
		burstEffect.transform.localPosition = Vector3.zero;
		burstEffect.transform.localScale = Vector3.one;
		burstEffect.particleSystem.Stop();
		anim.SetBool("IsShowEvolved", isShowEvolved);
	}

	private void Update()
	{
		if (manaTimer > 0f)
		{
			manaTimer -= Time.deltaTime;
			// Counts down from 1.8 s: after 0.9 s the fill is 1 - 0.9/1.8 = 0.5. The last frame
			// can push the timer just below zero, so the final fill can sit slightly above 1.
			float fillAmount = 1f - manaTimer / 1.8f;
			UISprite[] array = manaSprites;
			foreach (UISprite uISprite in array)
			{
				uISprite.fillAmount = fillAmount;
			}
		}
		if (evolveTimer > 0f)
		{
			evolveTimer -= Time.deltaTime;
			// Same ramp over 2 s: after 0.5 s the strength is 1 - 1.5/2 = 0.25.
			float value = 1f - evolveTimer / 2f;
			anim.SetFloat("EvolveLoopStrength", value);
		}
	}

	public void SetEffectColor()
	{
		// An attribute outside 1 to 5 keeps Blue.
		EffectColor effectColor = EffectColor.Blue;
		switch (masterDataManager.Instance.getMonsterMasterData(monsterID).Attribute)
		{
		case 1:
			effectColor = EffectColor.Red;
			break;
		case 2:
			effectColor = EffectColor.Blue;
			break;
		case 3:
			effectColor = EffectColor.Green;
			break;
		case 4:
			effectColor = EffectColor.Yellow;
			break;
		case 5:
			effectColor = EffectColor.Purple;
			break;
		}
		int num = (int)effectColor;
		UISprite[] array = manaSprites;
		foreach (UISprite uISprite in array)
		{
			uISprite.color = manaColors[num];
		}
		evolveEffectColorChange.changeColor(effectColors[num]);
	}

	public void StartEvolveLoop()
	{
		// Only arms the timer; Update does the ramp.
		evolveTimer = 2f;
	}

	public void FillMana()
	{
		manaTimer = 1.8f;
	}

	public void EndEvolve()
	{
		StartCoroutine(ChangeScreen());
	}

	private IEnumerator ChangeScreen()
	{
		UIMonsterData uiData = MonsterManager.GetMonsterDataByMonsterID(evolveMonsterID);
		// If the evolved monster's data can't be found, the coroutine logs both IDs and leaves for
		// ScreenMonsterManage without parameters.
		if (uiData == null || uiData.data == null)
		{
			Debug.LogError("uiMonsterData is " + ((uiData != null) ? true : false) + ": mid=" + monsterID + " emid=" + evolveMonsterID);
			UIManager.ChangeScreen("ScreenMonsterManage");
			yield break;
		}
		userMonsterData newMonsterData = uiData.data;
		int rarity = newMonsterData.Rarity;
		int monsterId = newMonsterData.MonsterId;
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("monster:userMonsterData", newMonsterData);
		param.Add("ScreenEvolve", true);
		param.Add("MonsterBaseId", monsterId);
		bool _showSoulAnim = false;
		if (m_data != null && m_data.ContainsKey("OldUserMonster"))
		{
			userMonsterData oldUserMonster = (userMonsterData)m_data["OldUserMonster"];
			param.Add("OldUserMonster", oldUserMonster);
			// This holds exactly when the SOULEVO branch below is taken, so a soul gain both picks
			// the SOULEVO mode and routes to ModalMonsterGetAnimation.
			_showSoulAnim = newMonsterData.Souls - oldUserMonster.Souls > 0;
			if (oldUserMonster.Souls < newMonsterData.Souls)
			{
				param.Add("AnimationMode", ModalMonsterInformation.MIAnimationMode.SOULEVO);
				param.Add("SoulNum", newMonsterData.Souls - oldUserMonster.Souls);
			}
			else
			{
				param.Add("AnimationMode", ModalMonsterInformation.MIAnimationMode.EVO);
			}
			if (oldUserMonster.Level < newMonsterData.Level)
			{
				param.Add("EvolveLevelUp", newMonsterData.Level - oldUserMonster.Level);
			}
		}
		else
		{
			param.Add("AnimationMode", ModalMonsterInformation.MIAnimationMode.EVO);
		}
		bool isInfoEnd = false;
		if (_showSoulAnim)
		{
			UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", param, delegate
			{
				isInfoEnd = true;
			});
		}
		else
		{
			UIManager.ShowModal("ModalMonsterInformation", param, delegate
			{
				isInfoEnd = true;
			});
		}
		// Polls once per frame until the modal's close callback sets isInfoEnd.
		while (!isInfoEnd)
		{
			yield return new WaitForEndOfFrame();
		}
		bool isFinishedTutorial = false;
		// With the world map loaded its own check decides; otherwise mapDataInfo entry 4 must
		// exist and be above zero.
		if (WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			isFinishedTutorial = worldMap.IsAlreadyOpenAttributeIslands();
		}
		else
		{
			WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
			if (worldQuestData != null)
			{
				Dictionary<int, int> mapDataInfo = worldQuestData.mapDataInfo;
				if (mapDataInfo != null)
				{
					int key = 4;
					if (mapDataInfo.ContainsKey(key) && mapDataInfo[key] > 0)
					{
						isFinishedTutorial = true;
					}
				}
			}
		}
		// All five checks must pass: rarity of at least 5, neither excluded monster ID, the
		// finished flag, a nonzero reviewRequest, and REVIEW_REQUESTED not yet set in client data.
		if (rarity >= 5 && monsterId != 108 && monsterId != 129 && isFinishedTutorial && masterDataManager.Instance.reviewRequest != 0 && !ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.REVIEW_REQUESTED))
		{
			Dictionary<string, object> reviewMessageParam = new Dictionary<string, object>();
			reviewMessageParam.Add("Title", UIManager.LocalizeTitleKey("REVIEW_REQUEST"));
			reviewMessageParam.Add("Message", UIManager.LocalizeKey("REVIEW_REQUEST"));
			reviewMessageParam.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
			reviewMessageParam.Add("ConfirmText", UIManager.LocalizeKey("REVIEW_BUTTON", "Review"));
			UIManager.ShowModal("ModalMessage", reviewMessageParam, delegate(Dictionary<string, object> x)
			{
				// A "success" response stores 2 and opens the store page; any other response, or
				// no "Response" key, stores 1. Both are saved at once.
				if (x.ContainsKey("Response") && (string)x["Response"] == "success")
				{
					ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.REVIEW_REQUESTED, 2);
					ClientDataMgr.SaveAll();
					NpURLController.OpenReviewPageInAppStore("com.example.app");
				}
				else
				{
					ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.REVIEW_REQUESTED, 1);
					ClientDataMgr.SaveAll();
				}
				// param is captured by the closure, so this key is only added after the message
				// closes, right before the screen change.
				param.Add("userMonsterData", MonsterManager.GetMonsterDataByMonsterID(evolveMonsterID).data);
				UIManager.ChangeScreen("ScreenMonsterManage", param);
			});
		}
		else
		{
			param.Add("userMonsterData", MonsterManager.GetMonsterDataByMonsterID(evolveMonsterID).data);
			UIManager.ChangeScreen("ScreenMonsterManage", param);
		}
	}

	public void ChangeMonster()
	{
		// Same altar rule as Initialize, now using the evolved monster's rarity, while
		// monsterTexture switches to the evolved monster and the fade tween starts.
		int rare = masterDataManager.Instance.getMonsterMasterData(evolveMonsterID).Rare;
		for (int i = 0; i < 7; i++)
		{
			if (rare == i + 1)
			{
				altars[i].SetActive(true);
			}
			else
			{
				altars[i].SetActive(false);
			}
		}
		MonsterManager.SetMonsterTexture(evolveMonsterID, monsterTexture);
		endFadeTween.enabled = true;
	}

	public void EvolveFlash()
	{
		burstEffect.particleSystem.Play();
		SE_Flash();
	}

	public void OnPress()
	{
		anim.SetTrigger("Press");
	}

	private void ShowEvolvedMonster()
	{
		MonsterManager.SetMonsterTexture(evolutionId, evolvedMonsterTexture);
	}

	public void ShowStars()
	{
		int rare = masterDataManager.Instance.getMonsterMasterData(evolveMonsterID).Rare;
		anim.SetInteger("Stars", rare);
		anim.SetBool("ShowStars", true);
		anim.ResetTrigger("Press");
		// Passes the evolved monster's rarity together with that of its final evolution, so the
		// stars can show the current count against the reachable maximum.
		int lastEvolutionMonsterId = MonsterManager.GetLastEvolutionMonsterId(evolveMonsterID);
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(lastEvolutionMonsterId);
		int rare2 = monsterMasterData.Rare;
		rareStars.ShowStarsNumMaxNew(rare, rare2);
	}

	public void ShowStarsEnd()
	{
		anim.SetBool("ShowStars", false);
		rareStars.Hide();
	}

	private void SE_Move()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_MOVE, false, false, 3);
	}

	private void SE_Stop()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_STOP, false, false, 3);
	}

	private void SE_Fit()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_FIT, false, false, 3);
	}

	private void SE_Aura()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_AURA, false, false, 3);
	}

	private void SE_Flash()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_FLASH, false, false, 3);
	}

	private void SE_Over()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_OVER, false, false, 3);
	}

	private void SE_ShowStar()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_STAR_FLY, false, true, 3);
	}

	/// <summary>
	/// Empty, so the back action does nothing on this screen.
	/// </summary>
	public override void OnBack()
	{
	}
}
