/*
 * Circular curve split at half time: each half moves end/2 along a quarter circle.
 */
using UnityEngine;


public class CpEaseCircInOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Rescales time to 0..2; at exactly half time, the second branch runs with current_time -1
        // and returns start + end/2.
        if ((current_time = current_time / (duration_time / 2)) < 1)
        {
            return -end / 2 * (Mathf.Sqrt(1 - current_time * current_time) - 1) + start;
        }
        return end / 2 * (Mathf.Sqrt(1 - (current_time -= 2) * current_time) + 1) + start;
    }
}
