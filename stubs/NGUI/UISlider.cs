// Stands in for NGUI's UISlider: a progress bar whose value the player sets; here its value is set by the game's code.
public class UISlider : UIProgressBar
{
}
