/*
 * Shows the championship map logo for a round type by playing its animation, then turns on exactly
 * one logo and the matching effect: 0 is qualifying, 1 is semifinal and 2 is final. Any other
 * value hides every logo and both effects.
 */
using UnityEngine;

public class PickupMarkerArenaLogo : MonoBehaviour {
	[SerializeField] private GameObject				m_FinalLogo;
	[SerializeField] private GameObject				m_SemiFinalLogo;
	[SerializeField] private GameObject				m_QualifyingLogo;

	[SerializeField] private GameObject				m_FinalEffect;
	[SerializeField] private GameObject				m_Effect;

	public void SetUpLogo(int _roundType)
	{
		// The animation is played only when the object has an Animation component, and the logo
		// switch happens either way.
		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play("Championship_Map_Logo");
		}

		bool isFinal = (2 == _roundType);
		bool isSemiFinal = (1 == _roundType);
		bool isQualifying = (0 == _roundType);

		SetActiveLogo(isFinal, isSemiFinal, isQualifying);
		UIUtil.SetActive(m_FinalEffect, isFinal);
		// The semifinal and qualifying rounds share one effect, while the final has its own.
		UIUtil.SetActive(m_Effect, (isSemiFinal || isQualifying));
	}

	private void SetActiveLogo(bool _final, bool _semi, bool _qualify)
	{
		UIUtil.SetActive(m_FinalLogo, _final);
		UIUtil.SetActive(m_SemiFinalLogo, _semi);
		UIUtil.SetActive(m_QualifyingLogo, _qualify);
	}
}
