/// <summary>
/// Choices for whether and how a tween repeats: none, loop, or ping-pong.
/// </summary>
public enum CpTweenLoopType
{
	NoLoop,
	Loop,
	PingPong
}
