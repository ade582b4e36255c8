/*
 * Plays the skill unlock effect by stopping both particle systems, playing the flash with its
 * sound effect, and offering a separate shine effect. End then calls the callback given to
 * SetCallback, if one was set.
 */
using System;
using UnityEngine;


/// <summary>
/// 関数を渡すと、エフェクト終了時にcallbackが呼ばれる。
/// </summary>
public class SkillUnlock : MonoBehaviour
{
	[SerializeField] private  ParticleSystem flashEffect;
	[SerializeField] private  ParticleSystem shineEffect;
	private Action endCallback;

	public void SetCallback(Action callback)
	{
		this.endCallback = callback;
	}
	/// <summary>
	/// Stopping both effects first lets the animation restart cleanly from the flash.
	/// </summary>
	void StartAnimation()
	{
		StopEffects();
		Flash();
	}

	void Flash()
	{
		flashEffect.Play();
		SoundEffect();
	}

	void Shine()
	{
		shineEffect.Play();
	}

	void StopEffects()
	{
		flashEffect.Stop();
		shineEffect.Stop();
	}

	void End()
	{
		if(endCallback != null)
		{
			endCallback();
		}
	}

	void SoundEffect()
	{
		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_EVO_NEW_SKILL_UNLOCK);
	}
}
