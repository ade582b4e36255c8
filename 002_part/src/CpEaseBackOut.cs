/*
 * Back-out curve rising from start past start + end, then settling back on it when current_time
 * equals duration_time.
 */
using UnityEngine;


public class CpEaseBackOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        float end_length = end;
        float time_ratio = current_time / duration_time - 1;
        // time_ratio runs from -1 to 0; at half time it is -0.5, giving 0.25 × 0.351 + 1 ≈ 1.088
        // times end.
        return end_length * (time_ratio * time_ratio * (2.70158f * time_ratio + 1.70158f) + 1) + start;
    }
}
