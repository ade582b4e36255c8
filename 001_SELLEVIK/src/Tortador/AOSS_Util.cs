/*
 * Five independent UI behaviours: a wheel list whose parts rotate on an arc under mouse drags, a
 * reveal sequence that steps a rock rarity up to a result, a page slider with indicator icons, a
 * particle system that pauses itself partway, and a positional shake run from a list of wait
 * times. The reveal drives the shake only by setting TortadorShake.isPlay, which the shake reacts
 * to on its next Update. Each keeps its state in instance fields advanced from Update.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using System;

namespace Tortador {
	/// <summary>
	/// Parts sit at radius 2*param_Radius on the left half of a circle, index 0 highest; drags
	/// rotate all parts about z, a move is kept only within limits, and a part near the active
	/// slot's height is activated.
	/// </summary>
	public class TortadorCircularMenu : MonoBehaviour {
		#region members
		/// <summary>
		/// When null, MoveListParts returns at once, so the list never moves; goListPartList must
		/// then already hold param_ListPartNum entries.
		/// </summary>
		public GameObject goListPartClone; //not displayed list para
		public List<GameObject> goListPartList = new List<GameObject>();
		public int	param_ListPartNum = 5;
		public float	param_Radius = 190.0f;
		public float	param_ViewDegree = 100.0f;
		public float	param_VisibleYMin = -100.0f;
		public float	param_VisibleYMax = 100.0f;
		public int 		param_ActivatePartsId;
		
		private Vector3 m_vMousePos = new Vector3();
		private Vector3 m_vMousePosPrev = new Vector3();
		private bool	m_bBeginMouseCache;
		private List<Vector3> m_vPartPosList = new List<Vector3>();
		private Vector3 m_vPartPosMin = new Vector3();
		private Vector3 m_vPartPosMax = new Vector3();
		private Vector3 m_vPartPosActive = new Vector3();
		private int m_sCacheActiveId;
		/// <summary>
		/// This part may not rise above the active slot's starting height.
		/// </summary>
		public int m_sLimitListPartId;
		#endregion

		#region monobehaviour_method
		public void Awake()
		{
			//clone objs, and create disable list
			if(goListPartClone != null)
			{
				goListPartClone.SetActive(true);
				goListPartList = new List<GameObject>();
				for(int i = 0; i < param_ListPartNum; i ++)
				{
					GameObject goClone = Instantiate(goListPartClone);
					goClone.transform.parent = transform;
					goClone.name = "_ListParts-"+i;

					goListPartList.Add(goClone);
				}
				goListPartClone.SetActive(false);
				//hide original disable clone
				goListPartClone.transform.localScale = Vector3.zero;
			}

			//process calculate the positions
			param_ViewDegree = Mathf.Clamp(param_ViewDegree, 0, 180.0f);
			param_Radius = Mathf.Max(param_Radius, 1f);
			param_ActivatePartsId = Mathf.Clamp(param_ActivatePartsId, 0, param_ListPartNum-1);

			m_vPartPosList = new List<Vector3>();
			//calculate position via circle span
			Vector3 vPosInit = new Vector3(0, param_Radius*2f, 0);
			//positive rotation
			Quaternion quatAngle;
			// Parts get equal steps of param_ViewDegree/(N+1) after this offset; with 100 degrees
			// and 5 parts the offset is 40 and the step about 16.67, giving about 56.7 to 123.3
			// degrees and y from about 208.7 down to -208.7.
			float fStartAngleOffset = 0.5f*(180.0f-param_ViewDegree);
			for(int i = 0; i < param_ListPartNum; i ++)
			{
				float fAngleCounter = param_ViewDegree/(param_ListPartNum+1);
				fAngleCounter *= i+1;
				fAngleCounter += fStartAngleOffset;

				quatAngle = Quaternion.AngleAxis(fAngleCounter, Vector3.forward);
				Vector3 vPosNow = quatAngle * vPosInit;

				m_vPartPosList.Add(vPosNow);
			}

			//inner process for keeping the order
			for(int i = 0; i < param_ListPartNum; i++)
			{
				goListPartList[i].transform.localPosition = m_vPartPosList[i];
				
				TortadorCircularParts comParts 	= goListPartList[i].GetComponent<TortadorCircularParts>();
				if(comParts != null)
				{
					comParts.SetIndex(i);
				}
			}
			
			//original backup for further process
			m_vPartPosMin = m_vPartPosList[param_ActivatePartsId];
			m_vPartPosMax = m_vPartPosList[param_ListPartNum-1];
			m_vPartPosActive = m_vPartPosList[param_ActivatePartsId];
			m_sCacheActiveId = param_ActivatePartsId;
			//init
			m_sLimitListPartId = param_ListPartNum-1;

			// With the default active id 0 nothing moves, since the distance is 0 and the 5-degree
			// offset is added only inside the branch.
			MoveListPartsToIndex(0, 5f);
		}
		public void OnDestroy()
		{
			goListPartList.Clear();
			m_vPartPosList.Clear();
		}
		// Update is called once per frame
		public void Update () {
			//fetch mouse drag vector
			Vector3 vMouse = GetMouseDragVector();
			//calcuate parts pos
			bool bIsUp = false;
			// An upward drag becomes a negative angle in MoveListParts, moving parts toward higher
			// y; each pixel is 0.3 degrees, so a 10-pixel drag turns the wheel 3 degrees.
			if(vMouse.y > 0)
			{
				bIsUp = true;
			}
			MoveListParts(bIsUp, Mathf.Abs(vMouse.y), 0.3f); //the 0.3f scale stands for move speed
		}
		#endregion

		private Vector3 GetMouseDragVector()
		{
			// Both caches take the current position on press, so the first delta is zero; on
			// release the flag clears first, so that frame returns zero too.
			if(Input.GetMouseButtonDown(0))
			{
				//trigger prev
				m_bBeginMouseCache = true;
				m_vMousePos = Input.mousePosition;
				m_vMousePosPrev = Input.mousePosition;
			}
			if(Input.GetMouseButtonUp(0))
			{
				m_bBeginMouseCache = false;
			}
			Vector3 vReturn = Vector3.zero;
			//mouse-vector cache
			if(m_bBeginMouseCache)
			{
				m_vMousePos = Input.mousePosition;
				vReturn = m_vMousePos - m_vMousePosPrev;
				m_vMousePosPrev = m_vMousePos;
			}

			return vReturn;
		}

		private void MoveListParts(bool bIsUp, float fDist, float fSpeedScale = 1f)
		{
			if(goListPartClone == null)
			{
				return;
			}
			float fDeg = fDist * fSpeedScale;
			if(bIsUp)
			{
				fDeg *= -1f;
			}
			//copy array
			Vector3[] vCacheList = new Vector3[m_vPartPosList.Count];
			for(int i = 0; i < m_vPartPosList.Count; i ++)
			{
				vCacheList[i] = m_vPartPosList[i];
			}
			//process movement
			Quaternion quatAngle;
			for(int i = 0; i < param_ListPartNum; i ++)
			{
				quatAngle = Quaternion.AngleAxis(fDeg, Vector3.forward);
				m_vPartPosList[i] = quatAngle * m_vPartPosList[i];
			}
			//boundary check
			if(m_vPartPosList[0].y > m_vPartPosMax.y)
			{
				//head. limit for wheel down
				if(m_vPartPosList[m_sLimitListPartId].y < m_vPartPosMin.y)
				{
					//real judgement: gameobj visible or inner selection
					for(int i = 0; i < param_ListPartNum; i ++)
					{
						goListPartList[i].transform.localPosition = m_vPartPosList[i];

						goListPartList[i].SetActive(true);
						if(m_vPartPosList[i].y < param_VisibleYMin ||
						   m_vPartPosList[i].y > param_VisibleYMax)
						{
							//out of view boundary
							goListPartList[i].SetActive(false);
						}
					}
				}
				else //reach Maxima, return original input
				{
					for(int i = 0; i < m_vPartPosList.Count; i ++)
					{
						m_vPartPosList[i] = vCacheList[i];
					}
				}
			}
			else //reach Minima, return original input
			{
				for(int i = 0; i < m_vPartPosList.Count; i ++)
				{
					m_vPartPosList[i] = vCacheList[i];
				}
			}
			vCacheList = null;

			//inner selection
			bool bHasSelected = false;
			//selection offset, for find magnitude
			float fExtentAngle = 0.5f * (param_VisibleYMax - param_VisibleYMin)/(param_ListPartNum+1);
			for(int i = 0; i < param_ListPartNum; i ++)
			{
				TortadorCircularParts comParts 	= goListPartList[i].GetComponent<TortadorCircularParts>();
				if(comParts != null)
				{
					//if in the boundary, activate f.b.
					if(m_vPartPosList[i].y < m_vPartPosActive.y + fExtentAngle &&
					   m_vPartPosList[i].y > m_vPartPosActive.y - fExtentAngle)
					{
						comParts.Activate(true);
						m_sCacheActiveId = i;
						bHasSelected = true;
					}
					else
					{
						//out of view boundary
						comParts.Activate(false);
					}
				}
			}
			// When no part is close enough, the previously active part is kept active.
			if(!bHasSelected) //no active button is founded when drawing 
			{
				TortadorCircularParts comParts 	= goListPartList[m_sCacheActiveId].GetComponent<TortadorCircularParts>();
				if(comParts != null)
				{
					comParts.Activate(true);
				}

			}
		}
		public void MoveListPartsToIndex(int sIndex, float fAngleOffset = 0f)
		{
			//check target is right or left
			int sIndexDist = Math.Abs(sIndex - m_sCacheActiveId);
			if(sIndexDist > 0)
			{
				bool bIsUp = false;
				if(m_sCacheActiveId < sIndex)
				{
					bIsUp = true;
				}

				float sAngleDist = sIndexDist * (param_ViewDegree/(param_ListPartNum+1));
				sAngleDist += fAngleOffset;

				MoveListParts(bIsUp, sAngleDist);
			}
		}

		public void LimitListPartMovementAtIndex(int sIndex)
		{
			sIndex = Mathf.Clamp(sIndex, 0, param_ListPartNum-1);
			m_sLimitListPartId = sIndex;
		}
		#region API
		public int GetActiveListPartId()
		{
			return m_sCacheActiveId;
		}
		#endregion
	}
	
	public class TortadorGachaAnimation : MonoBehaviour {
		public enum ePLAYMODE {
			NORMAL = 0,
			SKIP,
			MAX
		}
		/// <summary>
		/// Both timers stop growing at this value, so waitDelay and CallEndTime act only below it.
		/// </summary>
		public const float COUNT_LIMIT = 100;

		public GameObject goMonsterRoot;
		public List<GameObject> ListRock = new List<GameObject>();
		public TortadorShake boulderShake;
		public ParticleSystem particleRoot;
		public List<ParticleSystem> ListStars = new List<ParticleSystem>();
		public ParticleSystem particleSkip;
		public GameObject goBtnSkip;
		public float waitDelay = 0.2f;
		public float CallEndTime = 1f;
		public float param_ChangeRockTimeMin = 1.5f;
		public float param_ChangeRockTimeMax = 1.6f;
		public int param_RareMin = 1;
		/// <summary>
		/// Rarities are 1-based: rarity r shows entry r-1 of ListRock and ListStars.
		/// </summary>
		public int param_RareResult = 2;
		private bool m_bIsOnce;
		private float m_fWaitCounter;
		private bool m_bBeginEndCounter;
		private float m_fEndCounter;
		private bool m_bIsEnd;
		private bool m_bIsChangeRock;
		private int m_sRareNow;
		private ePLAYMODE m_ePlayMode;

		private bool m_bIsSkipped;

		public void Start()
		{
			if(particleRoot != null)
			{
				particleRoot.Stop();
			}
			if(particleSkip != null)
			{
				particleSkip.Stop();
			}
			if(boulderShake != null)
			{
				boulderShake.gameObject.SetActive(false);
			}
			if(goMonsterRoot != null)
			{
				goMonsterRoot.SetActive(false);
			}
			if(goBtnSkip != null)
			{
				goBtnSkip.SetActive(true);
			}
		}

		public void Update()
		{
			// The end timer starts only once either mode sets m_bBeginEndCounter; m_bIsEnd is
			// never cleared.
			if(m_fEndCounter < COUNT_LIMIT && m_bBeginEndCounter)
				m_fEndCounter += Time.deltaTime;

			switch(m_ePlayMode)
			{
			case ePLAYMODE.NORMAL:
				ProcessNormal();
				break;
			case ePLAYMODE.SKIP:
				ProcessSkip();
				break;
			}
			
			if(m_fEndCounter >= CallEndTime)
			{
				m_bIsEnd = true;
			}
		}
		private void ProcessSkip()
		{
			// Skip applies the final state once: the shake stops, the main particles rewind, and
			// the result's rock and stars and the monster are shown.
			if(!m_bIsSkipped) //call only once
			{
				m_bIsSkipped = true;

				if(particleSkip != null)
				{
					particleSkip.Play();
				}
				
				if(goBtnSkip != null)
				{
					goBtnSkip.SetActive(false);
				}
				if(boulderShake != null)
				{
					boulderShake.isPlay = false;
				}
				if(particleRoot != null)
				{
					particleRoot.Stop();
					particleRoot.time = 0;
				}
				if(goMonsterRoot != null)
				{
					goMonsterRoot.SetActive(true);
				}
				for(int i = 0; i < ListRock.Count; i ++)
				{
					if(ListRock[i] != null)
					{
						if(i == param_RareResult-1)
						{
							ListRock[i].SetActive(true);
						}
						else
						{
							ListRock[i].SetActive(false);
						}
					}
				}
				for(int i = 0; i < ListStars.Count; i ++)
				{
					if(ListStars[i] != null)
					{
						if(i == param_RareResult-1)
						{
							ListStars[i].gameObject.SetActive(true);
							ListStars[i].Play();
						}
						else
						{
							ListStars[i].gameObject.SetActive(false);
						}
					}
				}

				m_bBeginEndCounter = true;
			}
		}
		private void ProcessNormal()
		{
			if(m_fWaitCounter < COUNT_LIMIT)
				m_fWaitCounter += Time.deltaTime;
			
			// After waitDelay the sequence starts once: shake, particles, and the rock for
			// param_RareMin.
			if(m_fWaitCounter >= waitDelay)
			{
				if(!m_bIsOnce)
				{
					m_bIsOnce = true;
					
					if(boulderShake != null)
					{
						boulderShake.isPlay = true;
					}
					if(particleRoot != null)
					{
						particleRoot.Play();
					}
					
					m_sRareNow = param_RareMin;
					if(boulderShake != null)
					{
						boulderShake.gameObject.SetActive(true);
					}
					for(int i = 0; i < ListRock.Count; i ++)
					{
						if(ListRock[i] != null)
						{
							if(i == m_sRareNow-1)
							{
								ListRock[i].SetActive(true);
							}
							else
							{
								ListRock[i].SetActive(false);
							}
						}
					}
				}
			}
			
			if(particleRoot != null)
			{
				// Each particle cycle adds one rarity on the first frame whose time falls in [Min,
				// Max); m_bIsChangeRock blocks more steps until TriggerAnimation clears it.
				if(particleRoot.time >= param_ChangeRockTimeMin && particleRoot.time < param_ChangeRockTimeMax
				   && !m_bIsChangeRock)
				{
					m_bIsChangeRock = true;
					m_sRareNow ++;
					
					if(goMonsterRoot != null && m_sRareNow > param_RareResult)
					{
						goMonsterRoot.SetActive(true);
					}
					if(goBtnSkip != null && m_sRareNow > param_RareResult)
					{
						goBtnSkip.SetActive(false);
					}
					
					// The rock never goes past the result, even on the step that passes it.
					int sMinRare = Mathf.Min(m_sRareNow, param_RareResult);
					for(int i = 0; i < ListRock.Count; i ++)
					{
						if(ListRock[i] != null)
						{
							if(i == sMinRare-1)
							{
								ListRock[i].SetActive(true);
							}
							else
							{
								ListRock[i].SetActive(false);
							}
						}
					}
				}
				
				// With RareMin 1 and RareResult 2: rock 1 shows, cycle one steps to 2 and replays,
				// cycle two steps to 3 and shows the monster, and at its end the rarity 2 star
				// plays and the end timer starts.
				if(particleRoot.time >= particleRoot.duration)
				{
					particleRoot.Stop();
					particleRoot.time = 0;

					if(param_RareResult >= m_sRareNow)
					{
						Debug.Log("FX_ITERATE!!!");
						TriggerAnimation();
					}
					else
					{
						Debug.Log("FX_END!! Rarity Now: "+m_sRareNow+", Result: "+param_RareResult);
						for(int i = 0; i < ListStars.Count; i ++)
						{
							if(ListStars[i] != null)
							{
								if(i == param_RareResult-1)
								{
									ListStars[i].gameObject.SetActive(true);
									ListStars[i].Play();
								}
								else
								{
									ListStars[i].gameObject.SetActive(false);
								}
							}
						}

						m_bBeginEndCounter = true;
					}
				}
			}
		}
		private void TriggerAnimation()
		{
			if(boulderShake != null)
			{
				// This restarts the shake only if it has already cleared isPlay after its list;
				// while the flag is still true, no change is seen and the running sequence goes
				// on.
				boulderShake.isPlay = true;
			}
			if(particleRoot != null)
			{
				particleRoot.Play();
			}
			
			m_bIsChangeRock = false;

		}
		
		public bool IsEndCalled() { return m_bIsEnd; }
		public void Button_Skip()
		{
			m_ePlayMode = ePLAYMODE.SKIP;
		}
	}
	/// <summary>
	/// O calls TriggerMove forward and P backward; the slider animates and the current page's icon
	/// is highlighted each frame.
	/// </summary>
	public class TortadorImageSlide : MonoBehaviour {
		public GameObject goSlider;
		public float param_InterpScale = 0.1f;
		public int	param_PageNum = 1;
		public GameObject goPageRoot;
		public GameObject goPageClone;
		public float	param_PageIconDist = 3.0f;
		public Color	param_PageIconDefault = Color.white;
		public Color param_PageIconColor = Color.green;
		
		public const float c_LEFT_LIMIT = -600.0f;
		public const float c_RIGHT_LIMIT = 600.0f;
		public bool param_IsLoop = true;

		private bool m_bStartAnim = false;
		private bool m_bMoveLeft = false;
		private GameObject[] m_pPageIcons;
		private int	m_sPageNow;
		
		public void Awake()
		{
			CreatePageIcons();
		}
		// Update is called once per frame
		public void Update () {
			if(Input.GetKeyDown(KeyCode.O))
			{
				TriggerMove();
			}
			if(Input.GetKeyDown(KeyCode.P))
			{
				TriggerMove(false);
			}
			MoveSlider(m_bMoveLeft);

			//pageicon upd test
			if(goPageRoot != null && goPageClone != null)
			{
				if(m_pPageIcons.Length != param_PageNum)
				{
					CreatePageIcons();
				}

				for(int i = 0; i < param_PageNum; i ++)
				{
					UITexture texBox = m_pPageIcons[i].GetComponent<UITexture>();
					if(texBox != null)
					{
						if(i == m_sPageNow)
						{
							texBox.color = param_PageIconColor;
						}
						else
						{
							texBox.color = param_PageIconDefault;
						}
					}
				}
			}
		}

		private void MoveSlider(bool bIsLeft = true)
		{
			if(goSlider == null) return;

			if(m_bStartAnim)
			{
				// Each frame covers param_InterpScale of what is left between |x| and 600, signed
				// by direction: from 0 with 0.1 it goes 60, 114, and after about 38 frames the
				// rest is 12 or less, so it snaps to 0 and stops.
				Vector3 vPosNow = goSlider.transform.localPosition;
				float fDistNow = Mathf.Abs(vPosNow.x);
				float fDist = c_RIGHT_LIMIT - fDistNow;
				float fPos = fDistNow + fDist * param_InterpScale;
				if(bIsLeft)
					fPos *= -1.0f;

				if(fDist <= 12f)
				{
						m_bStartAnim = false;
						fPos = 0;
				}
				vPosNow.x = fPos;
				goSlider.transform.localPosition = vPosNow;
			}
		}

		private void CreatePageIcons()
		{
			//calculate icons
			if(goPageRoot != null && goPageClone != null)
			{
				if(m_pPageIcons != null)
				{
					//destroy old
					for(int i = 0; i < m_pPageIcons.Length; i ++)
					{
						// Old icons are destroyed before a new set is made when the page count
						// changes.
						Destroy(m_pPageIcons[i]);
					}
					m_pPageIcons = null;
				}
				m_pPageIcons = new GameObject[param_PageNum];
				
				//head eq width: as in numbers
				float fStart = (param_PageNum-1) * -0.5f * param_PageIconDist;
				for(int i = 0; i < param_PageNum; i ++)
				{
					//create objs
					m_pPageIcons[i] = Instantiate(goPageClone);
					m_pPageIcons[i].SetActive(true);
					m_pPageIcons[i].transform.parent = goPageRoot.transform;
					//set tature and color
					UITexture texBox = m_pPageIcons[i].GetComponent<UITexture>();
					if(texBox != null)
					{
						texBox.color = param_PageIconDefault;
					}
					Vector3 vPosNow = goPageClone.transform.localPosition;
					vPosNow.x = fStart + i * param_PageIconDist;
					m_pPageIcons[i].transform.localPosition = vPosNow;
				}

				goPageClone.SetActive(false);
			}
		}

		public void TriggerMove(bool bIsLeft = true)
		{
			// false goes back, true advances and slides toward negative x. Without looping, a move
			// past an end starts no animation and the clamp restores the end, e.g. back from page
			// 0 gives -1 then 0; looping wraps to the other end.
			if(bIsLeft == false)
			{
				//left
				m_sPageNow --;
				if(!param_IsLoop)
				{
					if(m_sPageNow >= 0)
					{
						m_bStartAnim = true;
						m_bMoveLeft = bIsLeft;
					}
				}
				else
				{
					//loop case
					m_bStartAnim = true;
					m_bMoveLeft = bIsLeft;
					if(m_sPageNow < 0)
					{
						m_sPageNow = param_PageNum-1;
					}
				}
			}
			else
			{
				//right
				m_sPageNow ++;
				if(!param_IsLoop)
				{
					if(m_sPageNow < param_PageNum)
					{
						m_bStartAnim = true;
						m_bMoveLeft = bIsLeft;
					}
				}
				else
				{
					//loop
					m_bStartAnim = true;
					m_bMoveLeft = bIsLeft;
					if(m_sPageNow >= param_PageNum)
					{
						m_sPageNow = 0;
					}
				}
			}
			
			//always clamped
			m_sPageNow = Mathf.Clamp(m_sPageNow, 0, param_PageNum-1);
		}

		#region get function
		public int GetPageNow()
		{
			return m_sPageNow;
		}
		public int GetPageNum()
		{
			return param_PageNum;
		}
		#endregion
	}
	/// <summary>
	/// Pauses once when time reaches duration * fDurationRate, e.g. 1 second for a 2-second system
	/// at 0.5; falling back below that point, as after a restart, re-arms it.
	/// </summary>
	public class TortadorParticlePause : MonoBehaviour {
		[SerializeField]
		private float fDurationRate = 1f;

		private ParticleSystem m_pSelf;
		private bool m_bOnce;

		public void Awake()
		{
			if(transform.particleSystem != null)
			{
				m_pSelf = transform.particleSystem;
			}
		}

		public void Update()
		{
			if(m_pSelf == null)
			{
				return;
			}
			if(m_pSelf.time >= m_pSelf.duration * fDurationRate && !m_bOnce)
			{
				m_bOnce = true;

				m_pSelf.Pause();
			}

			if(m_pSelf.time < m_pSelf.duration * fDurationRate)
			{
				m_bOnce = false;
			}
		}
	}
	/// <summary>
	/// For each WaitTimeList entry the transform rests that many seconds, then shakes for
	/// fShakeTime, or SP_LastShakeTime on the last entry when SP_isUseLastShake is set, moving to
	/// one vPoisson offset times fShakePower per frame around the Awake position.
	/// </summary>
	public class TortadorShake : MonoBehaviour {
		public enum eFLOW {
			STOP = 0,
			PLAY_WAIT,
			PLAY_SHAKE,
			MAX
		}
		public bool isPlay;
		public bool SP_isUseLastShake;
		public float fShakePower = 1f;
		public float fShakeTime = 0.1f;
		public List<float> WaitTimeList = new List<float>();
		public float SP_LastShakeTime = 1f;
		
		private Vector3[] vPoisson = 
		{
			new Vector3((float)0.8023041, (float)0.01283254, 0), 
			new Vector3((float)0.08607712, (float)-0.04461608, 0), 
			new Vector3((float)0.09380902, (float)0.707675, 0), 
			new Vector3((float)-0.05685288, (float)-0.9811001, 0), 
			new Vector3((float)-0.6273996, (float)-0.2524528, 0), 
			new Vector3((float)-0.5956206, (float)0.5100292, 0)
		};
		private eFLOW m_eFlow;
		private int m_sPoissonCounter;
		private float m_fShakeCounter;
		private float m_fWaitCounter;
		private float m_fDeltaTimeInit;
		private int m_sListId = -1;
		private bool m_bPlayPrev;
		private Vector3 m_vPosInit = new Vector3();

		public void Awake()
		{
			m_vPosInit = transform.localPosition;
		}
		public void Update()
		{
			// Only a change of isPlay acts: true restarts from the first entry, false stops.
			if(m_bPlayPrev != isPlay)
			{
				if(isPlay)
				{
					TriggerShake(true);
				}
				else
				{
					Stop();
				}
			}
			m_bPlayPrev = isPlay;

			// After the last entry m_sListId is past the list and the flow is STOP, so the branch
			// below clears isPlay; setting it true later is then a fresh start.
			if(m_sListId >= 0 && m_sListId < WaitTimeList.Count && m_eFlow != eFLOW.STOP)
			{
				bool bIsEnd = true;
				float fShakeTime = this.fShakeTime;
				if(SP_isUseLastShake == true)
				{
					if(m_sListId == WaitTimeList.Count-1)
					{
						fShakeTime = SP_LastShakeTime;
					}
				}

				bIsEnd = ProcessShakeSingle(fShakeTime, WaitTimeList[m_sListId]);
				if(bIsEnd)
				{
					m_sListId ++;
					
					if(m_sListId < WaitTimeList.Count)
					{
						TriggerShake();
					}
				}
			}
			else if(m_eFlow == eFLOW.STOP)
			{
				isPlay = false;
				transform.localPosition = m_vPosInit;
			}
		}
		private void TriggerShake(bool bIsReplay = false)
		{
			if(bIsReplay)
			{
				m_sListId = 0;
				// This frame time caps later steps: at 0.016, a 0.1-second frame counts as 0.016.
				m_fDeltaTimeInit = Time.deltaTime;
			}

			m_fShakeCounter = 0;
			m_fWaitCounter = 0;
			m_eFlow = eFLOW.PLAY_WAIT;
		}
		private bool ProcessShakeSingle(float fShake, float fWait)
		{
			bool bIsEnd = true;
			
			float fTime = Time.deltaTime;
			if(fTime > m_fDeltaTimeInit)
			{
				fTime = m_fDeltaTimeInit;
			}
			if(m_eFlow == eFLOW.PLAY_WAIT)
			{
				transform.localPosition = m_vPosInit;
				bIsEnd = false;
				m_fWaitCounter += fTime;
				if(m_fWaitCounter >= fWait)
				{
					m_eFlow = eFLOW.PLAY_SHAKE;
				}
			}
			else if(m_eFlow == eFLOW.PLAY_SHAKE)
			{
				// The offset index is not reset between shakes, so each shake continues the cycle
				// where the last one stopped.
				transform.localPosition = m_vPosInit + vPoisson[m_sPoissonCounter] * fShakePower;
				m_sPoissonCounter ++;
				m_sPoissonCounter %= vPoisson.Length;
				bIsEnd = false;
				m_fShakeCounter += fTime;
				if(m_fShakeCounter >= fShake)
				{
					// STOP ends one entry; Update advances m_sListId and TriggerShake waits again
					// for the next.
					m_eFlow = eFLOW.STOP;
					bIsEnd = true;
				}
			}
			return bIsEnd;
		}
		public void Stop()
		{
			m_eFlow = eFLOW.STOP;
			transform.localPosition = m_vPosInit;
		}
	}
}
