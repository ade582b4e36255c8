/// <summary>
/// Immutable bundle of a prize's type, shape and effect, passed to GachaBall.Set. The effect
/// defaults to None.
/// </summary>
public class GachaBallDto
{
    public GachaBallDto(GachaBallType type, GachaBallShape shape, GachaBallEffect effect = GachaBallEffect.None)
    {
        Type = type;
        Shape = shape;
        Effect = effect;
    }

    public GachaBallType Type { get; private set; }
    public GachaBallShape Shape { get; private set; }
    public GachaBallEffect Effect { get; private set; }
}
