/*
 * Circular ease-out with r = current_time / duration_time - 1 running from -1 to 0.
 */
using UnityEngine;


public class CpEaseCircOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Half time gives sqrt(0.75) ≈ 0.866 of end; outside 0..2 × duration_time the root's
        // argument goes negative and the result is NaN.
        return end * Mathf.Sqrt(1.0f - ((current_time = current_time / duration_time - 1) * current_time)) + start;
    }
}
