/*
 * Multiplies the start speed, start size and gravity of every child particle system by how much
 * the root's x scale changed between Awake and Start; a change from 1 to 2 doubles them.
 */
using UnityEngine;

public class MapEffectNormalizer : MonoBehaviour
{
    [SerializeField]
    private Transform root;
    private float defaultRootXScale;
    private float scaleFactor;

	private void Awake()
	{
        this.defaultRootXScale = this.root.localScale.x;
	}

    private void Start()
    {
        this.scaleFactor = this.root.localScale.x / this.defaultRootXScale;
        foreach (var particle in this.GetComponentsInChildren<ParticleSystem>())
        {
            particle.startSpeed *= this.scaleFactor;
            particle.startSize *= this.scaleFactor;
            particle.gravityModifier *= this.scaleFactor;
        }
    }
}
