// Stands in for NGUI's UITexture: a widget showing a whole texture (with an optional mask texture) through a material.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Texture mSubTexture;
	[SerializeField] Material mMaterial;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	/// <summary>The mask texture drawn with the main one.</summary>
	public Texture subTexture
	{
		get { return mSubTexture; }
		set { mSubTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	/// <summary>The part of the texture shown, in 0-1 texture coordinates.</summary>
	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}
}
