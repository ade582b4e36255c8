using UnityEngine;

/// <summary>
/// Turns an effect upside down (for the player whose side is at the top of the screen): the
/// object is mirrored vertically and its particles fall the other way.
/// </summary>
public class ParticleReverse : MonoBehaviour
{
	public void Reverse()
	{
		Vector3 scale = transform.localScale;
		scale.y = -scale.y;
		transform.localScale = scale;
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.gravityModifier = -ps.gravityModifier;
		}
	}
}
