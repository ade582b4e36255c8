/*
 * Quintic ease-in: the fifth power of the time ratio times end, added to start.
 */
using UnityEngine;


public class CpEaseQuintIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        float end_length = end;
        float time_ratio = current_time / duration_time;
        // Half time gives 0.03125 of end, and full time gives start + end.
        return end_length * time_ratio * time_ratio * time_ratio * time_ratio * time_ratio + start;
    }
}
