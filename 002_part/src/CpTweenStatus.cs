/// <summary>
/// States a tween can be in: stopped, running or paused.
/// </summary>
public enum CpTweenStatus
{
	Stopping,
	Running,
	Pausing
}
