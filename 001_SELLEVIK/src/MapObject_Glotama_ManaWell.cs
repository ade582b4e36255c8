/*
 * Runs a collectable mana well on the world map. The well builds up currency over time from its
 * grade's fill rate and cap, shows how full it is by shifting a water mesh and its mask, and pays
 * the built-up amount into the player's game money when tapped. CreateGameObject must run first,
 * because it caches every child part the other methods use and adds the well to the world's
 * refresh list. Each update, CheckDetailTouch either opens a details panel or marks the well
 * touched for OnTouch, and m_ManaTimer counts down to the next fill redraw. The grade is the use
 * count of a separate used-action record; SetToLevel raises it, and PlayEnhanceEffect shows the
 * rise.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MapObject_Glotama_ManaWell : MapObjectRequiredAction
{
	public MapObject_Glotama_ManaWell(string[] data, WorldMap world) : base(data, world)
	{
	}

	/// <summary>
	/// True between ShowHand and the next OnTouch, while the tutorial hand waits for the player to
	/// tap the well.
	/// </summary>
	public bool GetWaitingTutorialTouch()
	{
		return waitingTutorialTouch;
	}

	/// <summary>
	/// True from TutorialManaTowerPretap until TutorialManaTowerPostTap runs or the disable checker
	/// fires.
	/// </summary>
	public bool HasTutorialHand()
	{
		return HasTutorialHadFlag;
	}

	/// <summary>
	/// Caches every child component the other methods touch, so it must run before them. FindChild
	/// returns null for a missing child, and the member access that follows then throws, so each
	/// named path must exist under the object. m_originalSize and m_panelOriginalSize keep the
	/// authored scales, which Refresh and CheckDetailTouch multiply by the camera's orthographic
	/// size.
	/// </summary>
	public override GameObject CreateGameObject()
	{
		m_map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();

		GameObject mapObj = base.CreateGameObject ();
		m_animation = mapObj.GetComponent<UnityEngine.Animation> ();
		m_numberObject = mapObj.transform.FindChild("Numbers");
		m_originalSize = m_numberObject.localScale.x;
		m_panelObject = mapObj.transform.FindChild("Panel").gameObject;

		UIWindow detailWin = m_panelObject.transform.FindChild("PopupFountOfManaDetail").GetComponent<UIWindow>();

		//BONUS_EVENT
		m_BonusWorldMapObj = mapObj.transform.FindChild("BorgBonus").gameObject;
		m_BonusWorldMapObj.SetActive(false);

		if(APIAgent.Instance != null)
		{detailWin.Initialize(null, null);}

		m_panelContents = detailWin.transform.FindChild("wrap");
		m_recoveryLabel = detailWin.transform.FindChild("wrap/RefillRate/T_RecoveryNum").GetComponent<UILabel>();
		// The label's authored text is kept as a format template, because CheckDetailTouch
		// overwrites the label and the placeholder would be gone after the first display.
		m_recoveryText = m_recoveryLabel.text;
		m_maxManaLabel = detailWin.transform.FindChild("wrap/Capacity/T_MaxManaNum").GetComponent<UILabel>();
		m_maxManaText = m_maxManaLabel.text;
		m_levelLabel = detailWin.transform.FindChild("wrap/ManaPondLevel/T_LevelNum").GetComponent<UILabel>();

		m_bonusBombRateLabel = detailWin.transform.FindChild("wrap/Bonus/bomb/L_DropUPRate").GetComponent<UILabel>();
		m_BonusBombObj = detailWin.transform.FindChild("wrap/Bonus");

		m_panelOriginalSize = m_panelObject.transform.localScale.x;
		m_panelObject.SetActive(false);

		m_sprite = mapObj.transform.FindChild("Numbers/OrbNumPanel/Numbers/nomalIcon").gameObject.renderer as SpriteRenderer;
		m_WaterTransform = mapObj.transform.FindChild("Mana").FindChild("liquid_fill");
		m_WaterMat = m_WaterTransform.GetComponent<MeshRenderer>().material;
		m_fontPanel = m_numberObject.FindChild("OrbNumPanel").gameObject.GetComponent<UIPanel>();
		m_font = m_numberObject.FindChild("OrbNumPanel").FindChild("Numbers").gameObject.GetComponent<UILabel>();
		m_fontBonus = m_numberObject.FindChild("OrbNumPanel").FindChild("BonusNumbers").gameObject.GetComponent<UILabel>();
		m_fontBonusRate = m_numberObject.FindChild("OrbNumPanel").FindChild("BonusNumbers/BonusRateLabel").gameObject.GetComponent<UILabel>();

		m_fontPanel.alpha = m_sprite.color.a;
		m_UpgradeEffect = mapObj.transform.FindChild("Effects/UpgradeEffect").GetComponent<ParticleSystem>();
		m_UnlockEffect = mapObj.transform.FindChild("Effects/UnlockEffect").gameObject;
		m_FillEffect = mapObj.transform.FindChild("Effects/FillEffect").GetComponent<ParticleSystem>();
		m_TouchedEffect = mapObj.transform.FindChild("Effects/TouchedEffect").GetComponent<ParticleSystem>();
		m_TouchedEffectLarge = mapObj.transform.FindChild("Effects/TouchedEffect_Large").GetComponent<ParticleSystem>();

		m_CursorHolder = mapObj.transform.FindChild("CursorHolder").GetComponent<CursorHolder>();

		m_iconCollider = mapObj.transform.FindChild("AvailableIcon").GetComponent<Collider2D>();

		m_gems = new Transform[5];
		m_gems[0] = mapObj.transform.FindChild("Gem1");
		m_gems[1] = mapObj.transform.FindChild("Gem2");
		m_gems[2] = mapObj.transform.FindChild("Gem3");
		m_gems[3] = mapObj.transform.FindChild("Gem4");
		m_gems[4] = mapObj.transform.FindChild("Gem5");

		m_world.AddObjectToRefreshList(this);

		// Saved so Refresh can put the number back at its authored position.
		this.m_numberLocalPosition = this.m_numberObject.localPosition;

		return mapObj;
	}

	/// <summary>
	/// Resets the floating number for the current zoom: its scale follows the camera's orthographic
	/// size, so size 3 with authored scale 0.5 gives 1.5. The panel is hidden by zero alpha and
	/// toggled inactive then active. The fill visuals are redrawn only while the well is unlocked.
	/// </summary>
	public override void Refresh()
	{
		m_numberObject.localScale = Vector3.one * m_world.GetMapCamera().orthographicSize * m_originalSize;
		this.m_numberObject.localPosition = this.m_numberLocalPosition;
		m_fontPanel.alpha = 0;
		m_fontPanel.gameObject.SetActive(false);
		m_fontPanel.gameObject.SetActive(true);

		m_fontBonus.gameObject.SetActive(false);
		m_sprite.renderer.enabled = false;
		if (m_unlocked)
		{
			SetWellDrawable();
			SetManaTimer();
		}
	}

	/// <summary>
	/// Forgets the last collection, so a later ReturnAddedMana takes nothing back.
	/// </summary>
	public void ResetAddedMana()
	{
		m_AddedMana = 0;
	}

	/// <summary>
	/// Takes the currency paid by the last OnTouch back out of game money, then clears the record
	/// so a second call subtracts nothing.
	/// </summary>
	public void ReturnAddedMana()
	{
		masterDataManager.Instance.userDataInfo.Gamemoney -= m_AddedMana;
		m_AddedMana = 0;
	}

	/// <summary>
	/// Waits one frame so the collect animation has started. Then, each frame while it plays, keeps
	/// the number scaled to the zoom and copies the sprite's alpha to the UI panel, so the label
	/// fades with the sprite.
	/// </summary>
	IEnumerator NumberFade()
	{
		yield return new WaitForEndOfFrame();

		while(m_animation != null && m_animation.isPlaying)
		{
			m_numberObject.localScale = Vector3.one * m_world.GetMapCamera().orthographicSize * m_originalSize;
			m_fontPanel.alpha = m_sprite.color.a;

			yield return new WaitForEndOfFrame();
		}
	}

	public override void UpdateObject()
	{
		base.UpdateObject();

		CheckDetailTouch();

		// BONUS_EVENT
		if( IsNeedUpdateManaWellBonusEvent() )
			UpdateManaWellBonusEvent();

		// m_ManaTimer starts at -1, so the first update redraws the fill at once; after that,
		// SetManaTimer sets each next countdown.
		if(m_ManaTimer < 0)
		{			
			SetManaTimer();
		}
		else
		{
			m_ManaTimer -= Time.deltaTime;
		}

		// Ends the tutorial tap only after the collect number animation has finished. OnTouch sets
		// this state while the Fountain sub-tutorial flag is still off.
		if(TutorialState == TutorialWellStates.WAITING_NUMBER_ANIMATION && m_animation.isPlaying == false)
		{
			TutorialState = TutorialWellStates.FINISHED;
			TutorialManaTowerPostTap();
		}
	}

	/// <summary>
	/// Works out how much mana has built up from the seconds since the last use, redraws the well,
	/// then sets the wait before the next redraw. The wait is the time for one unit, 1 / fill rate.
	/// When that is under 5 seconds, it becomes whatever is left of the first 5 seconds after a
	/// use, down to 0. For example, 120 per minute gives 2 per second, so 0.5 s; with 2 seconds
	/// passed, the timer becomes 3.
	/// </summary>
	void	SetManaTimer()
	{
		WorldMapUsedAction usedTestAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID, m_id); 
		int lastUsedTime = usedTestAction.GetLastUsedTime();
		int currLevel = GetWellGrade();
		int timeNow = WorldMapStaticInterface.GetTimeNow();
		int secondsPassed = timeNow - lastUsedTime;
		int resourceValue = CalcCurrentValue(currLevel, secondsPassed);

		//Debug Level 0
		if (currLevel <= 0)
		{
			m_ManaTimer = 99999;
			m_gizmos.TurnOnGizmos(0);
			m_WaterMat.SetTextureOffset("_Mask", new Vector2(0, MATERIAL_OFFSET));
			m_WaterTransform.localPosition = Vector3.zero + Vector3.up * POSITION_OFFSET;
			return;
		}

		// Fix Bug - Timer is not correspond to fount time
		m_ManaTimer = 1.0f / GetFillRate(currLevel);

		if(m_ManaTimer < 5.0f)
			m_ManaTimer = Mathf.Clamp(5.0f - (float)secondsPassed, 0, 5);

		// The ready marker uses the same test as OnTouch: something has built up and more than 5
		// seconds have passed since the last use.
		if(resourceValue > 0 && secondsPassed > 5)
		{
			m_gizmos.TurnOnOffGizmo(0, true);
		}
		else
		{
			m_gizmos.TurnOnOffGizmo(0, false);
		}

		// Divide 0
		float newfilLevel = 0;

		// newfilLevel is the empty fraction: 1 when empty, 0 when full. For example, 150 of 600
		// gives 0.75, so the mask offset and water height are each 75% of their empty offsets. A
		// cap of 0 leaves it at 0, which is drawn as full.
		float maxManaValue = GetMaxMana(currLevel);
		if (maxManaValue > 0)
		{
			newfilLevel = 1 - (resourceValue / maxManaValue);
		}

		float manaMaskLevel = MATERIAL_OFFSET * newfilLevel;
		m_WaterMat.SetTextureOffset("_Mask", new Vector2(0, manaMaskLevel));

		float manaObjectHeight = POSITION_OFFSET * newfilLevel;
		m_WaterTransform.localPosition = Vector3.zero + Vector3.up * manaObjectHeight;
		// The fill effect plays only when the well is full, and stops at any lower level.
		if (newfilLevel <= 0)
			m_FillEffect.Play();
		else
			m_FillEffect.Stop();
	}

	/// <summary>
	/// Seconds from empty to full at the current grade, e.g. a cap of 600 at 2 per second gives
	/// 300. OnTouch passes this to the local push for a full well.
	/// </summary>
	int GetSecondsForWellFull ()
	{
		int currLevel = GetWellGrade();
		double maxManaValue = (double)GetMaxMana(currLevel);

		double manaRate = (double)GetFillRate(currLevel);

		int secondsForFull = (int)( maxManaValue / manaRate );

		return secondsForFull;
	}

	public void PlayEnhanceEffect()
	{
		PlayEnhanceEffect( null );
	}

	/// <summary>
	/// Plays the upgrade effect only when the grade has risen above m_lastGrade. Repeat calls at
	/// the same grade just run effectsDone at once. Both coroutines run on m_map, which
	/// CreateGameObject or TutorialManaTowerPretap must have set.
	/// </summary>
	public void PlayEnhanceEffect( Action effectsDone )
	{
		if( this.GetWellGrade() > this.m_lastGrade )
		{
			this.m_lastGrade = this.GetWellGrade();
			m_UpgradeEffect.Play();
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_MAP_FLASH, false, false, 3);
			m_map.StartCoroutine( this.WaitForLevelUp() );
			m_map.StartCoroutine( this.WaitForEffects( effectsDone ) );
		}
		else if( effectsDone != null )
		{
			effectsDone();
		}
	}

	/// <summary>
	/// Swaps in the new grade's drawable three quarters of the way through the upgrade effect's
	/// duration.
	/// </summary>
	IEnumerator WaitForLevelUp()
	{
		float waitTime = m_UpgradeEffect.duration * 0.75f;

		yield return new WaitForSeconds( waitTime );

		this.SetWellDrawable();
	}

	/// <summary>
	/// Checks each frame until the upgrade effect stops, then runs the callback.
	/// </summary>
	IEnumerator WaitForEffects( Action callback )
	{
		while(m_UpgradeEffect.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if( callback != null )
		{
			callback();
		}
	}

	/// <summary>
	/// The drawable index is the grade minus one, floored at 0, so grades 0 and 1 both use the
	/// first custom drawable; grade 3 picks index 2. It then redraws the fill through SetManaTimer.
	/// </summary>
	public void SetWellDrawable()
	{
		int wellGrade = GetWellGrade ();
		wellGrade -= 1;
		if (wellGrade < 0 )
			wellGrade = 0;

		m_drawable.SetCurrentDrawable (MapDrawable.DrawableType.CUSTOM, wellGrade);
		SetManaTimer ();
	}

	/// <summary>
	/// Progress below the unlock point locks the well and disables its colliders. At or past that
	/// point the colliders are enabled, and neither case sets m_unlocked back to true. The
	/// colliders are disabled again if the well's used-action record fails its count limit or
	/// wait-time check. m_lastGrade is set last, so PlayEnhanceEffect reacts only to later grade
	/// rises. Always returns false.
	/// </summary>
	public override bool OnProgressionChange(int progress)
	{
		if(m_world == null)
		{return false;}

		if(progress == GetUnlockProgress())
		{
			EnableColliders( true );

		}
		else if(progress < GetUnlockProgress())
		{
			m_unlocked = false;
			EnableColliders( false );
		}
		else
		{
			EnableColliders( true );
		}

		SetWellDrawable();
		WorldMapAction fountainAction = WorldMapDataManager.Instance.GetActionByID (m_id);
		WorldMapUsedAction usedTestAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID, m_id);
		
		if(usedTestAction != null)
		{
			if(usedTestAction.CheckCountCondition(fountainAction.MaxCount) == false)
			{EnableColliders( false );}
			else if(usedTestAction.CheckTimeStampCheck(fountainAction.WaitTime) == false)
			{EnableColliders( false );}
		}

		m_lastGrade = GetWellGrade();

		return false;
	}

	/// <summary>
	/// Switches the body and icon colliders together, since CheckTouch accepts either one.
	/// </summary>
	void EnableColliders( bool c )
	{
		m_gameObject.collider2D.enabled = c;
		m_iconCollider.enabled = c;
	}

	/// <summary>
	/// OverlapPoint returns a single collider at the point, so a touch counts only when that
	/// collider is the body or the icon.
	/// </summary>
	public override bool CheckTouch(Vector2 touchPos)
	{
		Collider2D coll = Physics2D.OverlapPoint (touchPos);
		if ((m_gameObject.collider2D == coll) ||
				m_iconCollider == coll)
		{
			m_isTouched = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Gets the cap for a grade from the fountain table when the API agent exists and the row is
	/// found. Otherwise it returns 100, with a warning only for grades above 0.
	/// </summary>
	private int GetMaxMana (int grade)
	{
		if(APIAgent.Instance != null)
		{
			FountainTable.FountainData fountainData = MasterDataAssets.GetFountainData( grade );
			if (fountainData != null)
			{
				return fountainData.MaxFlow;
			}
		}

		if(grade > 0)
		{
			Debug.LogWarning("[Mana no Izumi] No max mana data found for grade " + grade);
		}

		return 100;
	}

	/// <summary>
	/// Starts WaitToLevelUp when the grade record is below the requested level or the well is still
	/// locked. In every other case, including a missing record, the callback runs at once.
	/// </summary>
	public void SetToLevel(int level, Action callback = null)
	{
		Debug.Log("Adding level -> " + level);
		// This is the same record GetWellGrade reads: unique ID plus one, action 5.
		WorldMapUsedAction usedAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID + 1, 5);
		if(usedAction != null)
		{
			Debug.Log("Current level: " + usedAction.GetUseCount());
			if(usedAction.GetUseCount() < level || !m_unlocked)
			{
				Debug.Log("use count: " + usedAction.GetUseCount() + "  setting to level: " + level + "  time: " + Time.time);
				m_drawable.StartCoroutine( WaitToLevelUp( usedAction, callback ) );
			}
			else if( callback != null )
			{
				callback();
			}
		}
		else if( callback != null )
		{
			callback();
		}
	}

	/// <summary>
	/// Waits two frames. If the well is already unlocked, it calls Use on the grade record; if not,
	/// it only unlocks the well. It then moves the camera to the well at minimum zoom and plays the
	/// enhance effect. When the effects end, EnhanceFinished releases the hold set by
	/// WaitForFinish(true), then the callback runs.
	/// </summary>
	IEnumerator WaitToLevelUp(WorldMapUsedAction usedAction, Action callback)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		bool useTutorial = false;
		if(m_unlocked)
		{
			usedAction.Use();
		}
		else
		{
			useTutorial = true;
		}
		m_unlocked = true;

		m_focusCamera = m_map.MoveCameraToObject( this, m_world.m_MinZoom, () => this.PlayEnhanceEffect(
			() =>
			{
				this.EnhanceFinished();

				if(useTutorial)
					{   if(callback != null) { callback(); } }
				else if(callback != null)
					{ callback(); }
			}
			), 1f, 0f );

		m_focusCamera.WaitForFinish( true );
	}

	private void EnhanceFinished()
	{
		if( m_focusCamera != null )
		{
			m_focusCamera.WaitForFinish( false );
		}
	}

	/// <summary>
	/// Returns 0 while locked. Otherwise it returns the use count of the record keyed by unique ID
	/// plus one and action 5, or 0 when no such record exists.
	/// </summary>
	public int GetWellGrade()
	{
		if(!m_unlocked)
		{
			return 0;
		}

		int grade = 0;

		WorldMapUsedAction usedAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID + 1, 5);

		if(usedAction != null)
		{
			return usedAction.GetUseCount();
		}

		return grade;
	}

	public void FireBeams(System.Action callback)
	{
		m_drawable.StartCoroutine( _FireBeams(callback) );
	}

	/// <summary>
	/// Plays the unlock particle and moves it from the well's center toward five fixed points in
	/// turn, with a sound each time. fraction is timer / 1.25 but the loop stops once timer reaches
	/// 1, so each pass ends about 80% of the way before the particle snaps back to the center. The
	/// callback runs after all five passes.
	/// </summary>
	IEnumerator _FireBeams(System.Action callback)
	{
		m_UnlockEffect.GetComponent<ParticleSystem>().Play();

		yield return new WaitForEndOfFrame();

		int count = 0;
		float timer = 0;
		Vector3[] endpoints = 
		{
			new Vector3(0.5f,2.27f,0f),
			new Vector3(-2.9f,-1.25f,0f),
			new Vector3(-0.34f,-3.1f,0f),
			new Vector3(1.6f,-2.45f,0f),
			new Vector3(1.5f,2.42f,0f)
		};
		while(count < 5)
		{
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_MAP_CLOUD_CLEAR, false, true, 3);
			while(timer < 1)
			{
				float fraction = timer/1.25f;
				timer += Time.deltaTime;

				m_UnlockEffect.transform.localPosition = Vector3.Lerp(Vector3.zero, endpoints[count], fraction);

				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForEndOfFrame();
			m_UnlockEffect.transform.localPosition = Vector3.zero;

			count += 1;
			timer = 0;
		}

		m_UnlockEffect.GetComponent<ParticleSystem>().Stop();

		if(callback != null)
		{
			callback();
		}
	}
	
	/// <summary>
	/// The table rate is per minute, so the per-second rate is FlowPerMinutes / 60; 120 gives 2.
	/// Without table data it falls back to 5000 × grade / 3600, so grade 2 gives about 2.78 and
	/// grade 0 gives 0.
	/// </summary>
	private float GetFillRate(int grade)
	{
		if(APIAgent.Instance != null)
		{
			FountainTable.FountainData fountainData = MasterDataAssets.GetFountainData( grade );
			if (fountainData != null)
			{
				return (float)fountainData.FlowPerMinutes / 60.0f;
			}
		}
		if(grade > 0)
		{
			Debug.LogWarning("[Mana no Izumi] No fill rate data found for grade " + grade);
		}

		float denominator = 5000 * grade;
		float minutesForFull = denominator / 60 / 60;

		return minutesForFull;
	}
	
	/// <summary>
	/// Built-up mana is rate × seconds, clamped to 0..cap and truncated. For example, 2 per second
	/// for 400 seconds with a cap of 600 gives 800, clamped to 600. Negative seconds give 0.
	/// </summary>
	private int CalcCurrentValue(int grade, int seconds)
	{		
		int calcValue = (int)Mathf.Clamp( GetFillRate( grade ) * seconds, 0 , GetMaxMana( grade ) );
		
		return calcValue;
	}

	/// <summary>
	/// Handles touches for the details panel. After a collection, waitForRetouch ignores the held
	/// touch until it is released. A touch on the body of an unlocked well that cannot be collected
	/// yet opens the panel; otherwise the touch marks the well touched for collection. Touching
	/// elsewhere, or releasing, closes the panel.
	/// </summary>
	protected void CheckDetailTouch()
	{
		bool touching = m_world.IsTouching ();
		if (touching)
		{
			if (waitForRetouch)
				return;
			Vector3 touchPos = m_world.GetLastTouchPosition ();

			if (m_gameObject.collider2D == Physics2D.OverlapPoint((Vector2)touchPos))
			{
				if (displayingDetails == false)
				{
					WorldMapUsedAction usedTestAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID, m_id);
					int lastUsedTime = usedTestAction.GetLastUsedTime();
					int currLevel = GetWellGrade();
					int timeNow = WorldMapStaticInterface.GetTimeNow();
					int secondsPassed = timeNow - lastUsedTime;
					int resourceValue = CalcCurrentValue(currLevel, secondsPassed);

					if (currLevel > 0)
					{
						if (resourceValue <= 0 || secondsPassed <= 5)
						{
							UIBridgeCode.PlayDefaultOpenModalSound();

							m_panelObject.SetActive(true);
							// Panel scale follows zoom: orthographic size × authored scale × a
							// factor from ZOOM_SCALE held to 1..2, then clamped to at least 1.
							float panelSize = m_world.GetMapCamera().orthographicSize * m_panelOriginalSize *
								Mathf.Clamp(2 - WorldMap.ZOOM_SCALE, 1.0f, 2.0f);
							panelSize = Mathf.Clamp(panelSize, 1, 999);
							m_panelObject.transform.localScale = Vector3.one * panelSize;
							// Moves the contents up by 140, plus 20 for each unit the orthographic
							// size is below 3. Size 2 gives 160; size 4 gives 120.
							m_panelContents.localPosition =
								Vector3.up * (Display_Base + (3 - m_world.GetMapCamera().orthographicSize) * Display_Offset);

							int recoveryValue = 0;
							if(APIAgent.Instance != null)
							{
								FountainTable.FountainData fountainData = MasterDataAssets.GetFountainData( currLevel );
								if (fountainData != null)
								{
									// Per-minute flow times 60, shown as the hourly refill. It
									// stays 0 without table data.
									recoveryValue = fountainData.FlowPerMinutes * 60; //60 minutes in an hour
								}
							}
							int maxManaValue = GetMaxMana(currLevel);

							displayingDetails = true;

							// BONUS_EVENT 
							if(masterDataManager.Instance.manaWellBonusEvent.IsEventValidNow() )
							{
								if( m_BonusBombObj != null )
								{
									m_BonusBombObj.gameObject.SetActive(true);
									string localizedText = UIManager.LocalizeKey("MANA_WELL_BONUS_2", null);
									m_bonusBombRateLabel.text = UIUtil.Format(localizedText, masterDataManager.Instance.manaWellBonusEvent.BonusRate.ToString());
								}
							}
							else
							{
								if( m_BonusBombObj != null )
								{
									m_BonusBombObj.gameObject.SetActive(false);
								}
							}
							
							// The labels are refilled from the saved templates only when the grade
							// has changed. lastLevelShown starts at -1, so the first display
							// always fills them.
							if (lastLevelShown != currLevel)
							{
								m_recoveryLabel.text = string.Format (m_recoveryText, recoveryValue);
								m_maxManaLabel.text = string.Format (m_maxManaText, maxManaValue);
								m_levelLabel.text = currLevel.ToString ();
								lastLevelShown = currLevel;
							}
						}
					}
				}
				
				// A touch that opened or kept the panel does not count as a collect tap.
				if (displayingDetails == false)
				{
					m_isTouched = true;
				}
			}
			else
			{
				if (displayingDetails)
				{
					displayingDetails = false;
					m_panelObject.SetActive(false);
				}
			}
		}
		else
		{
			waitForRetouch = false;

			if (displayingDetails)
			{
				displayingDetails = false;
				m_panelObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Collects the built-up mana when something has built up, more than 5 seconds have passed, the
	/// record is under its use limit and collecting is not marked unavailable. The amount goes into
	/// game money and into m_AddedMana. The record stores the amount and is used, and SetManaTimer
	/// then redraws from the new state. waitForRetouch stops the same held touch from opening the
	/// details panel.
	/// </summary>
	protected override void OnTouch()
	{
		waitingTutorialTouch = false;

		WorldMapAction fountainAction = WorldMapDataManager.Instance.GetActionByID (m_id);
		WorldMapUsedAction usedTestAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID, m_id);

		if(usedTestAction != null)
		{
			int lastUsedTime = usedTestAction.GetLastUsedTime();
			int currLevel = GetWellGrade();
			int timeNow = WorldMapStaticInterface.GetTimeNow();
			int secondsPassed = timeNow - lastUsedTime;
			int resourceValue = CalcCurrentValue(currLevel, secondsPassed);
			
			if(resourceValue > 0 && secondsPassed > 5)
			{
				if(usedTestAction.CheckCountCondition(fountainAction.MaxCount) == true)
				{
					if(GameManager.instance.GetManaWell != GameManager.GET_MANA_WELL.GET_MANA_WELL_UNAVAILABLE)
					{
						if (m_animation != null)
						{
							// BONUS_EVENT
							if( masterDataManager.Instance.manaWellBonusEvent.IsEventValidNow() )
							{
								m_animation.Play ("ManaWellBonusNumbers");
							}
							else
							{
								m_animation.Play ();
							}

							m_drawable.StartCoroutine (NumberFade ());
						}
						
						//Resource Value Calculation by BONUS
						int resouceValueBonus = 0;                  

						//BONUS_EVENT
						if( masterDataManager.Instance.manaWellBonusEvent.IsEventValidNow() )
						{
							WorldMapUsedAction usedBonsusAction = WorldMapDataManager.Instance.GetUsedActionInfo(m_uniqueID+2, m_id); 

							if( usedBonsusAction != null )
							{
								float bonusRate = masterDataManager.Instance.manaWellBonusEvent.BonusRate;
								// The bonus is the extra over the base: base × rate − base,
								// truncated. For example, 100 at rate 1.5 gives 50, so the label
								// shows +150 and the bonus record at unique ID plus two stores 50.
								resouceValueBonus = (int)((float)resourceValue * bonusRate - resourceValue);

								// Display Bonus Label
								m_fontBonus.gameObject.SetActive(true);
								m_fontBonus.text = "+"+(resouceValueBonus+resourceValue);

								string text = UIManager.LocalizeKey("MANA_WELL_BONUS_RATE_FLOAT", "BONUS{0}");
								string rate = bonusRate.ToString();
								m_fontBonusRate.text = UIUtil.Format(text, rate );

								usedBonsusAction.SetExtraValue(resouceValueBonus);
								usedBonsusAction.Use();
							
							}
						}
						else
						{
							m_fontBonus.gameObject.SetActive(false);               
						}

						if (masterDataManager.Instance.useManawellLocalPushFlg)
						{
							int secondsForFull = GetSecondsForWellFull();
							APIAgent.Instance.LocalPushForFullOfManaWell(secondsForFull);
						}
						m_font.text = "+" + resourceValue;
						// Base and bonus are paid together. The bonus stays 0 outside the event or
						// when there is no bonus record.
						int totalAddedMana = resourceValue + resouceValueBonus;
						masterDataManager.Instance.userDataInfo.Gamemoney += totalAddedMana;

						m_AddedMana = totalAddedMana;

						// While the Fountain sub-tutorial step is unsaved, UpdateObject finishes
						// it once the number animation ends.
						bool ewTest = DataAgent.Instance.SubTutorialFlag [DataAgent.SubStep.Fountain];
						if(!ewTest)
						{
							TutorialState = TutorialWellStates.WAITING_NUMBER_ANIMATION;
						}

						m_FillEffect.Stop ();
						
						//BONUS_EVENT
						if( masterDataManager.Instance.manaWellBonusEvent.IsEventValidNow() )
						{
							m_TouchedEffectLarge.Play();
						}
						else
						{
							m_TouchedEffect.Play();
						}

						GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_MAP_MANA_HIT, false, false, 3);
					
						usedTestAction.SetExtraValue( resourceValue );
						usedTestAction.Use();
						SetManaTimer ();
						waitForRetouch = true;
						
					}
				}
				else
				{
					Debug.Log("Glotama - mana well " + m_id + " failed usedAction test");
				}
			}
		}
	}

	/// <summary>
	/// Shows the tutorial cursor at a fixed offset. Tapping the cursor hides it and forces a touch
	/// on the well.
	/// </summary>
	public void ShowHand()
	{
		waitingTutorialTouch = true;

		UIUtil.SetActive( m_CursorHolder.gameObject, true );
		m_CursorHolder.transform.FindChild("Cursor2").transform.localPosition =
			new Vector3(25, -57, 0);

		m_CursorHolder.RegisterTouchAction(
			() =>
			{
				UIUtil.SetActive( m_CursorHolder, false );   
				this.ForceTouch();
			}
		);
	}

	/// <summary>
	/// Starts the well's tutorial: caches the map, shows the overlay and the hand, and sets the
	/// flag HasTutorialHand reports. The disable checker is added only once; if the well object is
	/// disabled, it clears that flag.
	/// </summary>
	public void TutorialManaTowerPretap()
	{
		m_map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();

		TOM = UIManager.ShowOverlay("TutorialOverlay", null, null).GetComponent<TutorialOverlayManager>();

		ShowHand ();

		HasTutorialHadFlag = true;

		if(m_disableChecker == null)
		{
			m_disableChecker = m_gameObject.AddComponent <MapObjectDisableChecker>();
		}
		m_disableChecker.SetDisabledCallback( () => { HasTutorialHadFlag = false; });
	}

	/// <summary>
	/// Saves the Fountain sub-tutorial step and switches the footer tab and header members back on.
	/// </summary>
	void TutorialManaTowerPostTap()
	{
		DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.Fountain);
		Indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		Indicator.footer.SwitchFooterTab (true);
		Indicator.header.SwitchMembers (true);

		HasTutorialHadFlag = false;
	}

	/// <summary>
	/// Returns true only on updates where the event's remaining seconds have changed, so the bonus
	/// marker is updated once per change rather than on every update. Locked wells and events that
	/// are not valid never trigger an update.
	/// </summary>
	bool IsNeedUpdateManaWellBonusEvent()
	{
		if( m_unlocked == false )
			return false;

		if(masterDataManager.Instance.manaWellBonusEvent.IsEventValid)
		{
			if(m_LastRemSecManaWellBonusEvent  != masterDataManager.Instance.manaWellBonusEvent.GetEventRemainingSecond())
			{
                m_LastRemSecManaWellBonusEvent = masterDataManager.Instance.manaWellBonusEvent.GetEventRemainingSecond();
				return true;
			}
			else
				return false;
		}
		else
			return false;

	}

	/// <summary>
	/// Shows the map bonus marker while the event is running now and hides it otherwise. The marker
	/// is left as it is when the event is not valid at all.
	/// </summary>
	void UpdateManaWellBonusEvent()
	{
		if(masterDataManager.Instance.manaWellBonusEvent.IsEventValid)
		{
			if(masterDataManager.Instance.manaWellBonusEvent.IsEventValidNow())
			{
				m_BonusWorldMapObj.SetActive(true);
			}
			else
			{	
				m_BonusWorldMapObj.SetActive(false);

			}
		}
	}

	private enum TutorialWellStates
	{
		NONE,
		WAITING_NUMBER_ANIMATION,
		FINISHED
	}

	private const float Display_Offset = 20f;
	private const float Display_Base = 140f;

	private const int BONUS_ACTION_OFFSET = 2;

	UnityEngine.Animation m_animation;
	Transform m_numberObject;
	UILabel m_font;
	UILabel m_fontBonus;
	UILabel m_fontBonusRate;
	UIPanel m_fontPanel;
	SpriteRenderer m_sprite;
	Transform m_WaterTransform;
	Material m_WaterMat;

	// BONUS_EVENT
	int	 m_LastRemSecManaWellBonusEvent = 0;

	Transform[] m_gems;

	WorldMap m_map = null;

	WindowIndicator Indicator;

	// Fountain timer calculation
	float m_ManaTimer = -1;

	/// <summary>
	/// Empty-state offsets for the water height and its mask. SetManaTimer multiplies each one by
	/// the empty fraction.
	/// </summary>
	float POSITION_OFFSET = -0.7754267f;
	float MATERIAL_OFFSET = -0.79f;

	float m_originalSize = 1;
	Vector3 m_numberLocalPosition;
	ParticleSystem m_UpgradeEffect;
	GameObject m_UnlockEffect;
	ParticleSystem m_FillEffect;
	ParticleSystem m_TouchedEffect;
	ParticleSystem m_TouchedEffectLarge;
	int m_lastGrade;
	/// <summary>
	/// Starts unlocked. OnProgressionChange is the only place that locks it, and WaitToLevelUp the
	/// only place that unlocks it again.
	/// </summary>
	bool m_unlocked = true;
	MapObjectDisableChecker m_disableChecker;

	// Focus camera on unlocking
	MapEventFocusCamera m_focusCamera;

	GameObject m_panelObject;
	Transform m_panelContents;
	UILabel m_recoveryLabel;
	string m_recoveryText;
	UILabel m_maxManaLabel;
	string m_maxManaText;
	UILabel m_levelLabel;

	// BONUS_EVENT
	Transform m_BonusBombObj;
	UILabel m_bonusBombRateLabel;
	GameObject m_BonusWorldMapObj;

	float m_panelOriginalSize = 1;

	int lastLevelShown = -1;

	bool HasTutorialHadFlag;
	TutorialWellStates TutorialState;

	/// <summary>
	/// True while the details panel is shown. CheckDetailTouch clears it when the touch moves off
	/// or ends.
	/// </summary>
	bool displayingDetails;

	/// <summary>
	/// Set by a collection and cleared once no touch is held.
	/// </summary>
	bool waitForRetouch;

	CursorHolder m_CursorHolder;
	bool waitingTutorialTouch;

	/// <summary>
	/// Currency paid by the last collection, bonus included, kept for ReturnAddedMana.
	/// </summary>
	int m_AddedMana = 0;

	Collider2D m_iconCollider;

	TutorialOverlayManager TOM;
}
