/*
 * Replays its ParticleSystem on a rising edge of Activate. When Activate turns true, Update calls
 * Reset and marks the component as playing. Reset and Stop set Activate and play or stop the
 * system, and TortadorParticle_Parent drives these calls.
 */
using UnityEngine;

public class TortadorParticle_Child : MonoBehaviour {

	public	bool	Activate;

	protected	bool	m_bPrevActive;

	protected	bool	m_bPlaying;

	public	virtual	void	Start()
	{
		Reset();
	}

	public	virtual	void	Update()
	{

		if(Activate == false && m_bPrevActive == false)
		{
			m_bPlaying = false;
		}


		if(Activate == true && m_bPrevActive == false)
		{
			Reset();

			m_bPlaying = true;
		}


		m_bPrevActive = Activate;
	}
	
	public	virtual	void	Reset()
	{
		m_bPrevActive = false;
		Activate = true;

		if(particleSystem)
			particleSystem.Play();
	}

	public	virtual	void	Stop()
	{
		m_bPrevActive = false;
		Activate = false;

		
		if(particleSystem)
			particleSystem.Stop();
	}
}
