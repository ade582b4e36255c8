using UnityEngine;

/// <summary>
/// An effect with one particle object a level (levels[0] the first): Hide(level) shows the objects
/// of the levels below the given one and hides the rest.
/// </summary>
public class ParticleHidingByLevel : MonoBehaviour
{
	[SerializeField]
	private GameObject[] levels = new GameObject[0];

	public void Hide(int _level)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			if (levels[i] != null)
			{
				levels[i].SetActive(i < _level);
			}
		}
	}
}
