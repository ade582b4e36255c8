/*
 * Back-in curve: end is the change added to start, reached when current_time equals duration_time.
 */
using UnityEngine;

public class CpEaseBackIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        float end_length = end;
        float time_ratio = current_time / duration_time;
        // At half time with start 0 and end 1: 0.25 × (1.351 - 1.702) ≈ -0.088, a dip below start
        // before rising.
        return end_length * time_ratio * time_ratio * (2.70158f * time_ratio - 1.70158f) + start;
    }
}
