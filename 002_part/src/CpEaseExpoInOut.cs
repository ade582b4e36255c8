/*
 * Exponential curve split at half time, with both ends returned exactly by the checks before the
 * formulas.
 */
using UnityEngine;


public class CpEaseExpoInOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if (current_time == 0)
            return start;

        if (current_time == duration_time)
            return start + end;

        // Rescales time to 0..2; the second half pre-decrements, so at half time it computes -2^0
        // + 2 = 1 and returns start + end/2.
        if ((current_time = current_time / (duration_time / 2)) < 1)
            return end / 2 * Mathf.Pow(2, 10 * (current_time - 1)) + start;

        return end / 2 * (-Mathf.Pow(2, -10 * --current_time) + 2) + start;
    }
}
