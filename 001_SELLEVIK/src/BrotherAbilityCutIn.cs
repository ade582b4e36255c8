/*
 * Tints one of several cut-in textures by monster attribute and can jump its playing animation
 * forward. SetColor maps the attribute to one of five public colours, using red for any value not
 * listed. It then colours TargetTextures[unitNum], but only if that slot exists and is assigned.
 */
using UnityEngine;

public class BrotherAbilityCutIn : MonoBehaviour
{
	public UITexture[] TargetTextures;

	/// <summary>
	/// Built from 0–255 channel values through Util.convertColor. As public fields, Unity
	/// serializes them, so each instance can override them in the Inspector.
	/// </summary>
	public Color Red = Util.convertColor(255, 12, 0, 255);
	public Color Blue = Util.convertColor(0, 181, 255, 255);
	public Color Green = Util.convertColor(24, 221, 91, 255);
	public Color Yellow = Util.convertColor(212, 234, 22, 255);
	public Color Purple = Util.convertColor(191, 30, 193, 255);

	public void SetColor(int unitNum, monsterMasterData.MONSTER_ATTRIBUTE attribute)
	{
		Color targetColor;

		switch(attribute) {
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED:
			targetColor = Red;
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE:
			targetColor = Blue;
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN:
			targetColor = Green;
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW:
			targetColor = Yellow;
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE:
			targetColor = Purple;
			break;
		default:
			targetColor = Red;
			break;
		}
		// A unitNum past the last slot is skipped without an error. Example: with 3 textures,
		// unitNum 3 returns here.
		if (TargetTextures.Length - 1 < unitNum)
		{
			return;
		}
		if(TargetTextures[unitNum] == null)
		{
			return;
		}
		TargetTextures[unitNum].color = targetColor;
	}

	public void SkipTo(float normalizedTime = 1.0f)
	{
		string playAnime = string.Empty;
		// Only the first clip reported as playing is moved; if none is playing, nothing happens.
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

		animation[playAnime].normalizedTime = normalizedTime;
	}
}
