/*
 * Quintic ease-out: (r - 1)^5 + 1 of the change, r being the time ratio.
 */
using UnityEngine;


public class CpEaseQuintOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        float end_length = end;
        float time_ratio = current_time / duration_time - 1;
        // time_ratio runs from -1 to 0; half time gives 0.96875 of end.
        return end_length * ((time_ratio) * time_ratio * time_ratio * time_ratio * time_ratio + 1) + start;
    }
}
