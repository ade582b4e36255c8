/// <summary>
/// Observer callbacks for a tween's start, each update, completion and pause.
/// </summary>
public interface IAlviVoTweenListener
{
	void OnTweenStart(AlviVoTween context);

	void OnTweenUpdate(float value, AlviVoTween context);

	void OnTweenComplete(AlviVoTween context);

	void OnTweenPause(AlviVoTween context);
}
