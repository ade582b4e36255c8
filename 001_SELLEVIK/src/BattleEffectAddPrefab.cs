using UnityEngine;

/// <summary>
/// A skill effect that brings a second effect with it: the prefab the battle instantiates beside it.
/// </summary>
public class BattleEffectAddPrefab : MonoBehaviour
{
	[SerializeField]
	private GameObject m_prefab;

	public GameObject GetPrefab
	{
		get { return m_prefab; }
	}
}
