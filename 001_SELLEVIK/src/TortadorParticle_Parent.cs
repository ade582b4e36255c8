/*
 * Restarts the TortadorParticle_Child components and particle systems of all direct children when
 * Activate turns from false to true. It exposes that rising edge for exactly one Update through
 * IsPlayTrigger, which BattleSkillFXItem polls. Play sets up the edge for the next Update, and
 * Stop stops every child.
 */
using UnityEngine;

/// <summary>
/// Tortador particle_ parent.
/// </summary>
public class TortadorParticle_Parent : MonoBehaviour
{
	protected bool m_bTrigger;

	public bool Activate;

	protected bool m_bPrevActive;

	public virtual void Awake ()
	{
	}

	public virtual void Update ()
	{
		// Must run before m_bPrevActive is updated at the end of Update, or the edge would never
		// be seen.
		this.UpdateTrigger();
		
		if (Activate && !m_bPrevActive) {
			foreach (Transform t in this.transform) {
				TortadorParticle_Child[] pcs = t.GetComponents<TortadorParticle_Child>();
				foreach( TortadorParticle_Child pc in pcs)
				{
					pc.Reset();

				}
				
				if(t.transform.particleSystem)
				{
					t.transform.particleSystem.Stop();
					t.transform.particleSystem.Play();
				}
				
			}	
			
		}
		
		m_bPrevActive = Activate;
	}

	protected void UpdateTrigger()
	{
		if (Activate && !m_bPrevActive) {
			m_bTrigger = true;
		}else{
			m_bTrigger = false;
		}
	}
	
	public virtual  void Play()
	{
		Activate = true;
		m_bPrevActive = false;
	}
	
	public virtual  void Stop()
	{
		Activate = false;
		m_bPrevActive = false;
		foreach (Transform t in this.transform) {
			TortadorParticle_Child[] pcs = t.GetComponents<TortadorParticle_Child>();
			foreach( TortadorParticle_Child pc in pcs)
			{
				pc.Reset();
				pc.Stop();
				
			}
			
			if(t.transform.particleSystem)
			{
				t.transform.particleSystem.Stop();
			}
			
		}	
	}

	//Public API
	public bool IsPlayTrigger()
	{
		return m_bTrigger;
	}
}
