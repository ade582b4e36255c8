/*
 * Draws one rarity star with three sprite states: filled gold, filled rainbow and empty. It drives
 * the Animator's "Show" and "Raise" bools, and Raise also replays a particle effect and a sound.
 * Type picks which filled sprite is used.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
	[SerializeField] private UISprite starSprite;
	[SerializeField] private Animator anim;
	[SerializeField] private ParticleSystem raiseEffect;

	string starSpriteName = "Summon_star";
	string starSpriteNameRainbow = "Summon_star_Rainbow";
	string starEmptySpriteName = "Summon_star_empty";
	/// <summary>
	/// Read each time a filled sprite is chosen, so changing it does not redraw a star that is
	/// already showing.
	/// </summary>
	public RARITY_STAR_TYPE Type;
	
	public enum RARITY_STAR_TYPE
	{
		GOLD,
		RAINBOW
	}

	/// <summary>
	/// Clears both animator bools, which returns the star to its hidden state and shows the empty
	/// sprite.
	/// </summary>
	public void Hide()
	{
		starSprite.spriteName = starEmptySpriteName;
		anim.SetBool("Show", false);
		anim.SetBool("Raise", false);
	}

	/// <summary>
	/// Sets only "Show". A star raised earlier keeps its "Raise" bool until Hide is called.
	/// </summary>
	public void Show(bool isFilled)
	{
		anim.SetBool("Show", true);
		
		starSprite.spriteName = isFilled ? GetStarSpriteName() : starEmptySpriteName;
	}

	public void Raise()
	{
		starSprite.spriteName = GetStarSpriteName();
		anim.SetBool("Raise", true);
		// The particles are stopped and cleared before playing, so a repeated Raise restarts the
		// effect instead of adding to it.
		raiseEffect.Stop();
		raiseEffect.Clear();
		raiseEffect.Play();
		SE_StarFly();
	}

	string GetStarSpriteName()
	{
		switch (Type)
		{
			case RARITY_STAR_TYPE.GOLD: return starSpriteName;
			case RARITY_STAR_TYPE.RAINBOW: return starSpriteNameRainbow;
			// Any value other than RAINBOW uses the gold sprite.
			default: return starSpriteName;
		}
	}
	
	void SE_StarFly()
	{
		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_GACHA_STAR_FLY, false, true);
	}
}
