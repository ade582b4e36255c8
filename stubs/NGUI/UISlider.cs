// Stands in for NGUI's UISlider: a progress bar the player sets by dragging its thumb.
public class UISlider : UIProgressBar
{
}
