using UnityEngine;

/// <summary>
/// The ability arousal (awakening) animation of the result screen: plays its animation once it is
/// shown, the normal one or the extra-episode one; IsPlaying turns on when it has started.
/// </summary>
public class ArousalAnimationManager : MonoBehaviour
{
	public enum PLAY_TYPE
	{
		NORMAL = 0,		// 通常の覚醒
		EPISODE,		// エクストラエピソードで解放
	};

	[SerializeField]
	private string m_normalAnimName = "ArousalAbility";
	[SerializeField]
	private string m_episodeAnimName = "ArousalAbilityEpisode";

	private PLAY_TYPE m_playType = PLAY_TYPE.NORMAL;
	private bool m_isPlaying = false;

	public bool IsPlaying
	{
		get { return m_isPlaying; }
	}

	public void SetPlayMode(PLAY_TYPE _type)
	{
		m_playType = _type;
	}

	void Start()
	{
		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play(m_playType == PLAY_TYPE.EPISODE ? m_episodeAnimName : m_normalAnimName);
		}
		m_isPlaying = true;
	}
}
