public class battleFpsController
{
	public enum CHANGE_FPS
	{
		CHANGE_FPS_MEDIUM = 0,
	};
}
