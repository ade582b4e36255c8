/*
 * Gets named objects and textures, or sets one on a UITexture, and carries the build profile
 * settings it extends.
 */
using UnityEngine;

public interface IAssetBundle : IAutoBuildProfile
{
	T GetObject<T>(string objName) where T : Object;

	Texture GetTexture(string imageName);

	void SetTexture(UITexture uiTexture, string imageName);
}
