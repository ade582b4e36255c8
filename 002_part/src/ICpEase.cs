/// <summary>
/// Maps elapsed time within a duration to a value between start and end.
/// </summary>
public interface ICpEase
{
	float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context);
}
