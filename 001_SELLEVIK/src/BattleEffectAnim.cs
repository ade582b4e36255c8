using UnityEngine;

/// <summary>
/// A skill effect shown by an animation (not particles): PlayAnim plays its animation from the start.
/// </summary>
public class BattleEffectAnim : MonoBehaviour
{
	[SerializeField]
	private string m_animName = string.Empty;

	public void PlayAnim()
	{
		Animation anim = GetComponent<Animation>();
		if (anim == null)
		{
			return;
		}
		anim.Stop();
		if (string.IsNullOrEmpty(m_animName))
		{
			anim.Play();
		}
		else
		{
			anim.Play(m_animName);
		}
	}
}
