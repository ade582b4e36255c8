/*
 * Swaps a drop ball's front and back sprites to match a ball type, using the type's integer value
 * as the index into both sprite arrays.
 */
using UnityEngine;

public class GachaDropBall : GachaBall
{
	[SerializeField]
	private SpriteRenderer spriteRendererFront;

	[SerializeField]
	private SpriteRenderer spriteRendererBack;

	[SerializeField]
	private Sprite[] gachaBallFrontSprites;

	[SerializeField]
	private Sprite[] gachaBallBackSprites;

	public void SetBallType(GachaBallType ballType)
	{
		spriteRendererFront.sprite = gachaBallFrontSprites[(int)ballType];
		spriteRendererBack.sprite = gachaBallBackSprites[(int)ballType];
	}
}
