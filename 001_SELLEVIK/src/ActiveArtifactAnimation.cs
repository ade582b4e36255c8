/*
 * Lays out player and enemy artifact objects in rows centred on x = 0, controls their particle
 * effects and clears their textures. Both activate methods space the first N entries m_interval
 * apart, show them and hide the rest. ActivateArtifacts also hides every enemy artifact and the
 * Effect child of each shown player artifact. StartArtifactEffectAnimation later turns that child
 * on, replays it and plays a sound. SkipTo moves the playing legacy Animation clip to a normalized
 * time.
 */
using UnityEngine;

public class ActiveArtifactAnimation : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_artifacts;
	public GameObject[] Artifacts {
		get {
			return m_artifacts;
		}
	}
	[SerializeField]
	private GameObject[] m_enemyArtifacts;
	public GameObject[] EnemyArtifacts {
		get {
			return m_enemyArtifacts;
		}
	}

	/// <summary>
	/// Horizontal distance between neighbouring artifacts, in local units.
	/// </summary>
	private float m_interval = 140.0f;

	public void ActivateArtifacts(int activeCount = 0)
	{
		// activeCount must not exceed m_artifacts.Length, or indexing throws.
		for(int i = 0; i < activeCount; ++i)
		{
			if(m_artifacts[i] == null) {
				continue;
			}

			var localPosition = m_artifacts[i].transform.localPosition;
			// Centres the row on x = 0. With 3 active and an interval of 140, x becomes -140, 0
			// and 140, and y and z are kept.
			m_artifacts[i].transform.localPosition = new Vector3(i * m_interval - (activeCount - 1) * m_interval / 2.0f
			                                                , localPosition.y
															, localPosition.z);
			m_artifacts[i].SetActive(true);

			// The effect is hidden here so it stays off until StartArtifactEffectAnimation plays
			// it for this index.
			var effect = m_artifacts[i].transform.FindChild("Effect").gameObject.GetComponent<ParticleSystem>();
			if(effect != null) {
				effect.gameObject.SetActive(false);
			}
		}

		// Every entry from activeCount to the end is hidden, so a smaller count clears artifacts
		// left from an earlier call.
		for(int i = activeCount; i < m_artifacts.Length; ++i) {
			m_artifacts[i].SetActive(false);
		}

		for(int i = 0; i < m_enemyArtifacts.Length; ++i) {
			m_enemyArtifacts[i].SetActive(false);
		}
	}

	public void ActivateArenaArtifacts(int playerActiveCount = 0, int enemyActiveCount = 0)
	{
		for(int i = 0; i < playerActiveCount; ++i)
		{
			if(m_artifacts[i] == null) {
				continue;
			}
			
			var localPosition = m_artifacts[i].transform.localPosition;
			// Same centring as the player row, computed from each side's own count so the two rows
			// centre independently.
			m_artifacts[i].transform.localPosition = new Vector3(i * m_interval - (playerActiveCount - 1) * m_interval / 2.0f
			                                                     , localPosition.y
			                                                     , localPosition.z);
			m_artifacts[i].SetActive(true);
		}
		
		for(int i = playerActiveCount; i < m_artifacts.Length; ++i) {
			m_artifacts[i].SetActive(false);
		}

		for(int i = 0; i < enemyActiveCount; ++i)
		{
			if(m_enemyArtifacts[i] == null) {
				continue;
			}
			
			var localPosition = m_enemyArtifacts[i].transform.localPosition;
			m_enemyArtifacts[i].transform.localPosition = new Vector3(i * m_interval - (enemyActiveCount - 1) * m_interval / 2.0f
			                                                     , localPosition.y
			                                                     , localPosition.z);
			m_enemyArtifacts[i].SetActive(true);
		}
		
		for(int i = enemyActiveCount; i < m_enemyArtifacts.Length; ++i) {
			m_enemyArtifacts[i].SetActive(false);
		}
	}

	public void StartArtifactEffectAnimation(int _artifactIndex = 0)
	{
		// An index at or past the array length does nothing.
		if(_artifactIndex >= m_artifacts.Length) {
			return;
		}

		var effect = m_artifacts[_artifactIndex].transform.FindChild("Effect").gameObject.GetComponent<ParticleSystem>();
		if(effect != null) {
			effect.gameObject.SetActive(true);
			// Stop and Clear before Play restart the particle system from empty, so a replay does
			// not mix with particles left over.
			effect.Stop();
			effect.Clear();
			effect.Play();
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_HERO_FLASH, false , false , 3);
		}
	}

	public void EndArtifactAnime()
	{
		for(int i = 0; i < m_artifacts.Length; ++i)
		{
			if(m_artifacts[i] == null) {
				continue;
			}

			// Drops the texture and material references from every non-null artifact's UITexture,
			// on both sides.
			m_artifacts[i].GetComponent<UITexture>().mainTexture = null;
			m_artifacts[i].GetComponent<UITexture>().material = null;
		}

		for(int i = 0; i < m_enemyArtifacts.Length; ++i)
		{
			if(m_enemyArtifacts[i] == null) {
				continue;
			}
			
			m_enemyArtifacts[i].GetComponent<UITexture>().mainTexture = null;
			m_enemyArtifacts[i].GetComponent<UITexture>().material = null;
		}
	}

	public void SkipTo(float normalizedTime = 1.0f)
	{
		string playAnime = string.Empty;
		// Only the first clip reported as playing is used. If no clip is playing, the method
		// returns with nothing changed.
		foreach (AnimationState state in animation)
		{
			if(animation.IsPlaying(state.name)) {
				playAnime = state.name;
				break;
			}
		}

		if(playAnime == string.Empty) {
			return;
		}

		// The default of 1 jumps the clip to its end.
		animation[playAnime].normalizedTime = normalizedTime;
	}
}
