/*
 * Plays a burst effect for an attribute or a group. The chosen size picks one of two particle
 * systems, which is restarted from a cleared state, and then every symbol particle gets the
 * material indexed by the enum's integer value. Both public methods share the restart and material
 * steps, so attribute and group effects differ only in which systems and material arrays they use.
 * Each material array must hold one entry per enum value, in enum order.
 */
using System;
using UnityEngine;

/// <summary>
/// ステータス値・属性値が特定値を超えた時に発生するパーティクルの演出の制御を行います。
/// </summary>
public class AttributeEnhanceCombo : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem regularAttributeEffect;
	[SerializeField]
	private ParticleSystem largeAttributeEffect;
	[SerializeField]
	private ParticleSystem regularGroupEffect;
	[SerializeField]
	private ParticleSystem largeGroupEffect;
	[SerializeField]
	private Material[] attributeMaterials;
	[SerializeField]
	private Material[] groupMaterials;
	[SerializeField]
	private ParticleSystem[] symbolParticles;
	
	/// <summary>
	/// 表示する属性のエフェクトを再生を行います。
	/// </summary>
	/// <param name="effectSize"> 小さいエフェクト表示か大きいエフェクト表示か</param>
	/// <param name="attribute"> 表示する属性の値(Attribute)</param>
	public void ShowAttributeEffect(EffectSize effectSize, Attribute attribute)
	{
		switch (effectSize)
		{
			case EffectSize.REGULAR:
				this.PlayEffect(this.regularAttributeEffect);
				break;
			case EffectSize.LARGE:
				this.PlayEffect(this.largeAttributeEffect);
				break;
		}
		// A size that is neither REGULAR nor LARGE plays nothing, but the material is still
		// applied. An attribute whose integer value is past the array's end throws
		// IndexOutOfRangeException.
		this.SetSymbolMaterial(this.attributeMaterials[(int)attribute]);
	}
	
	 /// <summary>
    /// 表示する属性のエフェクトを再生を行います。
    /// </summary>
    /// <param name="effectSize"> 小さいエフェクト表示か大きいエフェクト表示か</param>
    /// <param name="group"> 表示するエフェクトの値(Group)</param>
	public void ShowGroupEffect(EffectSize effectSize, Group group)
	{
		switch (effectSize)
		{
			case EffectSize.REGULAR:
				this.PlayEffect(this.regularGroupEffect);
				break;
			case EffectSize.LARGE:
				this.PlayEffect(this.largeGroupEffect);
				break;
		}
		this.SetSymbolMaterial(this.groupMaterials[(int)group]);
	}
	
	/// <summary>
	/// パーティクル再生を行います。
	/// 予め再生状態をクリアしてます。
	/// </summary>
	/// <param name="particleSystem">再生するパーティクル</param>
	private void PlayEffect(ParticleSystem particleSystem)
	{
		particleSystem.Stop();
		particleSystem.Clear();
		particleSystem.Play();
	}

	/// <summary>
	/// パーティクルのシンボルのマテリアル設定を行います。
	/// </summary>
	/// <param name="symbolMaterial"> パーティクルのシンボルマテリアル</param>
    private void SetSymbolMaterial(Material symbolMaterial)
    {
        foreach (var particle in this.symbolParticles)
        {
            particle.renderer.material = symbolMaterial;
        }
    } 
}
