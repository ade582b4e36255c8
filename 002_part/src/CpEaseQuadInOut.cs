/*
 * Quadratic curve split at half time, each half moving end/2.
 */
using UnityEngine;


public class CpEaseQuadInOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if ((current_time = current_time / (duration_time / 2)) < 1)
        {
            return end / 2 * current_time * current_time + start;
        }
        // After shifting by 1, time 1.5 becomes 0.5: -0.5 × ((0.5 × -1.5) - 1) = 0.875 of end;
        // time 2 gives end.
        return -end / 2 * (((current_time -= 1) * (current_time - 2)) - 1) + start;
    }
}
