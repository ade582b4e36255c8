using UnityEngine;


/// <summary>
/// Reports when a Shuriken particle system or an TortadorParticle_Parent has finished, so the manager
/// can poll for the end of a skill effect.
/// </summary>
public class BattleSkillFXItem : MonoBehaviour 
{
	public	enum	eTYPE
	{
		SHURIKEN 	= 0,
		OMNIPARTICLE_PARENT,
	}

	public	eTYPE	m_eType;

	/// <summary>
	/// Runs only while the extra-time trigger is armed. It adds frame time until fSecond passes,
	/// then disarms, which lets IsEnd report true.
	/// </summary>
	private void CountTimeManually(float fSecond)
	{
		if(m_bShurikenCountTrigger)
		{
			m_fShurikenCounter+= Time.deltaTime;
		}
		else
		{
			return;
		}

		if( m_fShurikenCounter >= fSecond )
		{
			m_fShurikenCounter = 0.0f;
			m_bShurikenCountTrigger = false;
			Debug.Log("[SHURIKEN>1/0f] : ENDS!!!");
		}
		
	}

	//============================================
	private int 	m_sCounter;
	private bool 	m_bIsPlay;

	private	float	m_fShurikenCounter;
	private bool m_bShurikenCountTrigger;

	//note***** 既存のスクリプトによって　計測したものよりも　わずかに長く再生するということ
	//			then fit the实际时间
	//			do the job manuall here
	public float   ShurikenDurationScale = 1.0f;

	public int TortadorParticleParent_Duration = 100;

	public void Start( )
	{
		Reset();

		if(BattleSkillFXManager.GetInstance() != null)
		{
			BattleSkillFXManager.GetInstance().RegisterItem(this);
		}
	}

	public void OnDestroy()
	{

		if(BattleSkillFXManager.GetInstance() != null)
		{
			BattleSkillFXManager.GetInstance().UnregisterItem(this);
		}
	}

	public void Update()
	{
		//=============================	Shuriken
		if(this.transform.particleSystem != null)
		{
			// A ParticleSystem on this object takes precedence; the TortadorParticle_Parent branch is
			// reached only when there is none.
			m_eType = eTYPE.SHURIKEN;

			// Time at zero while playing means the system has just restarted, so the item is
			// marked as playing again.
			if(this.transform.particleSystem.time <= 0.0f && 
			   this.transform.particleSystem.isPlaying == true )
			{
				Reset();
				Debug.Log("RESET!!");
			}

			// With a scale of 1 or less, the end comes when time passes duration × scale. For
			// example, duration 2 and scale 0.5 ends at 1 second.
			if(ShurikenDurationScale <= 1.0f)
			{
				m_bShurikenCountTrigger = false;
				if( this.transform.particleSystem.time >=( this.transform.particleSystem.duration * ShurikenDurationScale) )
				{
					if(m_bIsPlay == true)
						Debug.Log("BATTLESKILLFXITEM : ENDS !!!");
					m_bIsPlay = false;
				}
			}
			else
			{
				// With a scale above 1, the end comes after the whole duration plus duration ×
				// (scale − 1) of manual counting. For example, duration 2 and scale 1.5 gives 1
				// extra second.
				if( this.transform.particleSystem.time >=( this.transform.particleSystem.duration * 1.0f) &&
					m_bShurikenCountTrigger == false )
				{
					if(m_bIsPlay == true)
					{
						m_bShurikenCountTrigger = true;
					}
					m_bIsPlay = false;
				}

				float fSecond = ( this.transform.particleSystem.duration * (ShurikenDurationScale - 1.0f) );
				fSecond = Mathf.Max(fSecond, 0.0f);
				CountTimeManually( fSecond );

			}
			return;
		}

		//=============================	TortadorParticle_Parent
		TortadorParticle_Parent	pTortadorParticle_Parent = this.transform.GetComponent<TortadorParticle_Parent>();
		if(pTortadorParticle_Parent != null)
		{
			m_eType = eTYPE.OMNIPARTICLE_PARENT;

			m_bShurikenCountTrigger = false;

			if( pTortadorParticle_Parent.IsPlayTrigger() )
			{
				Reset();
				Debug.Log("RESET!!");
			}

			// The Tortador duration is counted in frames, not seconds, so its real length depends on
			// the frame rate.
			if(m_bIsPlay == true)
			{
				m_sCounter++;
				if( m_sCounter >=   TortadorParticleParent_Duration )
				{
					m_sCounter = 0;
					m_bIsPlay = false;
					Debug.Log("ENDS !!!");
				}
			}

			return;
		}
	
	}


//========================================

	public bool IsEnd()
	{
		// An item counts as ended only after playback stops and any extra time from a scale above
		// 1 has run out.
		return (m_bIsPlay == false) && (m_bShurikenCountTrigger == false);
	}

	public void Reset()
	{
		m_sCounter = 0;
		m_bIsPlay = true;
	}

	public void Stop()
	{
		m_sCounter = 0;
		m_bIsPlay = false;
	}

}
