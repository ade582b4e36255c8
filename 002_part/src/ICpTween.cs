/// <summary>
/// An effect a tween drives; AlviVoTweenMoveXTo records its start position in StartTween, then
/// applies each value.
/// </summary>
public interface ICpTween
{
	void StartTween(AlviVoTween context);

	void UpdateTween(float value, AlviVoTween context);
}
