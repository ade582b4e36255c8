/// <summary>
/// The common window that lays the background behind a screen: the monster screens, the gacha
/// machine and its animation open it.
/// </summary>
public class BackgroundWindow : UIWindow
{
}
