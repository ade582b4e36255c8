/*
 * Configures how one physics-driven gacha prize is drawn. It is either a ball made of front and
 * back sprites or a box made of left, right and top sprites, each with optional inner layers. Set
 * applies a data object in a fixed order: shape, then type, then effect, then box. Later steps
 * overwrite earlier ones, since SetType clears the box sprites and SetBox refills them and
 * replaces the stored type. The sprite arrays are indexed by the numeric type value. The other
 * public methods adjust colour, alpha, sorting, the collider, physics and the thunder effect after
 * setup.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GachaBall : MonoBehaviour
{
    /// <summary>
    /// Rainbowの中、High星５、Red星４、Blue星３、Green星２、Wihite星１のBall
    /// </summary>
    [SerializeField]
    private SpriteRenderer spriteRendererFront;
    [SerializeField]
    private SpriteRenderer spriteRendererBack;
    [SerializeField]
    private SpriteRenderer spriteRendererFrontInner;
    [SerializeField]
    private SpriteRenderer spriteRendererBackInner;
    [SerializeField]
    private Sprite[] gachaBallSpritesFront;
    [SerializeField]
    private Sprite[] gachaBallSpritesBack;

    /// <summary>
    /// Rainbowの中、High星５、Red星４、Blue星３、Green星２、Wihite星１の木箱
    /// </summary>
    [SerializeField]
    private SpriteRenderer boxSpriteRendererLeft;
    [SerializeField]
    private SpriteRenderer boxSpriteRendererRight;
    [SerializeField]
    private SpriteRenderer boxSpriteRendererTop;
    [SerializeField]
    private SpriteRenderer boxSpriteRendererLeftInner;
    [SerializeField]
    private SpriteRenderer boxSpriteRendererRightInner;
    [SerializeField]
    private SpriteRenderer boxSpriteRendererTopInner;
    [SerializeField]
    private Sprite[] gachaBoxSpritesLeft;
    [SerializeField]
    private Sprite[] gachaBoxSpritesRight;
    [SerializeField]
    private Sprite[] gachaBoxSpritesTop;

    [SerializeField]
    private Collider2D ballCollider;

    [SerializeField]
    private ParticleSystem effectThunder;

    /// <summary>
    /// These hold the last values applied by Set and are exposed read-only through the properties
    /// below.
    /// </summary>
    private GachaBallType type;
    private GachaBallShape shape;
    private GachaBallEffect effect;

    /// <summary>
    /// A SpriteRenderer colour tints the sprite, so the default gray dims the prize without hiding
    /// it.
    /// </summary>
    [SerializeField]
    private Color darkenColor = Color.gray;

    // =====================================
    //  Public methods
    // =====================================

    public GachaBallType Type { get { return type; } }

    public GachaBallShape Shape { get { return shape; } }

    public GachaBallEffect Effect { get { return effect; } }

    /// <summary>
    /// dtoBox is optional, and with null SetBox clears every box sprite. When it is given, its type
    /// replaces dto's type, so after Set the Type property reports the box type.
    /// </summary>
    public void Set(GachaBallDto dto, GachaBallDto dtoBox = null)
    {
        SetShape(dto.Shape);
        SetType(dto.Type);
        SetEffect(dto.Effect);
        SetBox(dtoBox);
    }

    /// <summary>
    /// リアルタイム用
    /// </summary>
    /// <param name="gachaBallType"></param>
    private void SetType(GachaBallType gachaBallType)
    {
        // めんどくさいのでいらないものはSpriteRendarのみ消去
        type = gachaBallType;
        // The type's numeric value is the index, so each sprite array needs an entry at every type
        // value used.
        spriteRendererFront.sprite = gachaBallSpritesFront[(int)gachaBallType];
        spriteRendererBack.sprite = gachaBallSpritesBack[(int)gachaBallType];

        // Gachaの中身白用
        if (spriteRendererFrontInner != null)
        {
            // The inner layer uses the sprite one index higher, except for SuperRainbow, which
            // reuses its own. A type with value 2 draws sprite 2 outside and sprite 3 inside, so
            // the arrays need one entry past the largest non-SuperRainbow type used.
            int innerType = (int)gachaBallType;
            if (gachaBallType != GachaBallType.SuperRainbow) {
                innerType += 1;
            }
            spriteRendererFrontInner.sprite = gachaBallSpritesFront[innerType];
            spriteRendererBackInner.sprite = gachaBallSpritesBack[innerType];
        }

        // Box sprites are cleared here; SetBox, which Set calls afterwards, is what fills them.
        boxSpriteRendererLeft.sprite = null;
        boxSpriteRendererRight.sprite = null;
        boxSpriteRendererTop.sprite = null;
    }

    private void SetBox(GachaBallDto dtoBox)
    {
        // With no box data, every box sprite, inner ones included, is emptied and the method
        // stops.
        if (dtoBox == null)
        {
            boxSpriteRendererLeft.sprite = null;
            boxSpriteRendererRight.sprite = null;
            boxSpriteRendererTop.sprite = null;

            if (boxSpriteRendererLeftInner != null)
            {
                boxSpriteRendererLeftInner.sprite = null;
                boxSpriteRendererRightInner.sprite = null;
                boxSpriteRendererTopInner.sprite = null;
            }

            return;
        }

        // めんどくさいのでいらないものはSpriteRendarのみ消去
        type = dtoBox.Type;
        boxSpriteRendererLeft.sprite = gachaBoxSpritesLeft[(int)type];
        boxSpriteRendererRight.sprite = gachaBoxSpritesRight[(int)type];
        boxSpriteRendererTop.sprite = gachaBoxSpritesTop[(int)type];

        // Gachaの中身白用
        if (boxSpriteRendererLeftInner != null && boxSpriteRendererRightInner != null && boxSpriteRendererTopInner != null)
        {
            int innerType = (int)type;
            if (type != GachaBallType.SuperRainbow)
            {
                innerType += 1;
            }
            boxSpriteRendererLeftInner.sprite = gachaBoxSpritesLeft[innerType];
            boxSpriteRendererRightInner.sprite = gachaBoxSpritesRight[innerType];
            boxSpriteRendererTopInner.sprite = gachaBoxSpritesTop[innerType];
        }

        // The box renderers are switched on here whatever the shape, so a ball that is given box
        // data also shows the box.
        boxSpriteRendererRight.gameObject.SetActive(true);
        boxSpriteRendererLeft.gameObject.SetActive(true);
        boxSpriteRendererTop.gameObject.SetActive(true);
        if (boxSpriteRendererLeftInner != null && boxSpriteRendererRightInner != null && boxSpriteRendererTopInner != null)
        {
            boxSpriteRendererLeftInner.gameObject.SetActive(true);
            boxSpriteRendererRightInner.gameObject.SetActive(true);
            boxSpriteRendererTopInner.gameObject.SetActive(true);
        }
    }

    private void SetEffect(GachaBallEffect gachaBallEffect)
    {
        effect = gachaBallEffect;
        // Any effect other than Thunder, including None, hides the thunder particles.
        switch (effect)
        {
            case GachaBallEffect.Thunder:
                effectThunder.gameObject.SetActive(true);
                effectThunder.Play();
                break;
            case GachaBallEffect.None:
            default:
                effectThunder.gameObject.SetActive(false);
                break;
        }
    }

    private void SetShape(GachaBallShape gachaBallShape)
    {
        shape = gachaBallShape;
        // Shape decides which renderer set is active. BALL shows the ball and hides the box, BOX
        // does the reverse, and a shape not listed changes nothing.
        switch (shape)
        {
            case GachaBallShape.BALL:
                spriteRendererFront.gameObject.SetActive(true);
                spriteRendererBack.gameObject.SetActive(true);
                if (spriteRendererFrontInner != null && spriteRendererBackInner != null)
                {
                    spriteRendererFrontInner.gameObject.SetActive(true);
                    spriteRendererBackInner.gameObject.SetActive(true);
                }
                boxSpriteRendererRight.gameObject.SetActive(false);
                boxSpriteRendererLeft.gameObject.SetActive(false);
                boxSpriteRendererTop.gameObject.SetActive(false);
                if (boxSpriteRendererLeftInner != null && boxSpriteRendererRightInner != null && boxSpriteRendererTopInner != null)
                {
                    boxSpriteRendererLeftInner.gameObject.SetActive(false);
                    boxSpriteRendererRightInner.gameObject.SetActive(false);
                    boxSpriteRendererTopInner.gameObject.SetActive(false);
                }
                break;
            case GachaBallShape.BOX:
                spriteRendererFront.gameObject.SetActive(false);
                spriteRendererBack.gameObject.SetActive(false);
                if (spriteRendererFrontInner != null && spriteRendererBackInner != null)
                {
                    spriteRendererFrontInner.gameObject.SetActive(false);
                    spriteRendererBackInner.gameObject.SetActive(false);
                }
                boxSpriteRendererRight.gameObject.SetActive(true);
                boxSpriteRendererLeft.gameObject.SetActive(true);
                boxSpriteRendererTop.gameObject.SetActive(true);
                if (boxSpriteRendererLeftInner != null && boxSpriteRendererRightInner != null && boxSpriteRendererTopInner != null)
                {
                    boxSpriteRendererLeftInner.gameObject.SetActive(true);
                    boxSpriteRendererRightInner.gameObject.SetActive(true);
                    boxSpriteRendererTopInner.gameObject.SetActive(true);
                }
                break;
        }
    }

    public void Darken()
    {
        // Only the outer ball and box renderers are tinted; the inner layers keep their colour.
        spriteRendererFront.color = darkenColor;
        spriteRendererBack.color = darkenColor;

        boxSpriteRendererLeft.color = darkenColor;
        boxSpriteRendererRight.color = darkenColor;
        boxSpriteRendererTop.color = darkenColor;
    }

    /// <summary>
    /// リアルタイムの汎用的な画面で使われていない機能
    /// </summary>
    public void Freeze()
    {
        // A kinematic body is no longer moved by gravity or collisions, so the prize stays where
        // it is.
        gameObject.rigidbody2D.isKinematic = true;
    }

    public void SetLayerAndOrder(string layerName, int order)
    {
        spriteRendererFront.sortingLayerName = layerName;
        spriteRendererBack.sortingLayerName = layerName;
        // Front draws one above back, and the box faces stack left, right, top at order, order+1
        // and order+2. With order 10 that gives back 10, front 11, and box 10, 11, 12.
        spriteRendererFront.sortingOrder = order + 1;
        spriteRendererBack.sortingOrder = order;

        boxSpriteRendererLeft.sortingLayerName = layerName;
        boxSpriteRendererRight.sortingLayerName = layerName;
        boxSpriteRendererTop.sortingLayerName = layerName;
        boxSpriteRendererLeft.sortingOrder = order;
        boxSpriteRendererRight.sortingOrder = order + 1;
        boxSpriteRendererTop.sortingOrder = order + 2;
    }

    /// <summary>
    /// Disable the collider.
    /// </summary>
    public void DisableCollider()
    {
        if (ballCollider != null)
        {
            ballCollider.enabled = false;
        }
    }

    public void DisableEffectThunder()
    {
        UIUtil.SetActive(effectThunder, false);
    }

    public void SetBoxAlpha(float alpha)
    {
        // Outer and inner box renderers get the same alpha. Missing inner renderers are skipped by
        // the helper.
        SetAlphaSpriteRenderer(boxSpriteRendererLeft, alpha);
        SetAlphaSpriteRenderer(boxSpriteRendererRight, alpha);
        SetAlphaSpriteRenderer(boxSpriteRendererTop, alpha);

        SetAlphaSpriteRenderer(boxSpriteRendererLeftInner, alpha);
        SetAlphaSpriteRenderer(boxSpriteRendererRightInner, alpha);
        SetAlphaSpriteRenderer(boxSpriteRendererTopInner, alpha);
    }

    private void SetAlphaSpriteRenderer(SpriteRenderer renderer, float alpha)
    {
        if (renderer == null)
        {
            return;
        }
        // Color is a struct, so it is read, changed and written back. Setting only the alpha keeps
        // any tint such as darkenColor.
        var color = renderer.color;
        color.a = alpha;
        renderer.color = color;
    }
}
