using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Puts a texture on its object's UITexture once the texture can be had (a banner still
/// downloading); only the latest request counts.
/// </summary>
public class DelayedTextureLoader : MonoBehaviour
{
	private int m_currentId = -1;

	public void DelayLoadTexture(Func<bool> isWaiting, Func<Texture> loadTexture, int id)
	{
		m_currentId = id;
		StartCoroutine(Load(isWaiting, loadTexture, id));
	}

	private IEnumerator Load(Func<bool> isWaiting, Func<Texture> loadTexture, int id)
	{
		while (isWaiting())
		{
			yield return null;
		}
		if (id != m_currentId)
		{
			yield break;
		}
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.mainTexture = loadTexture();
		}
	}
}
