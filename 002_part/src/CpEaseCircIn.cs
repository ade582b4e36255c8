/*
 * Circular ease-in: 1 - sqrt(1 - r²) of the change, with r = current_time / duration_time.
 */
using UnityEngine;


public class CpEaseCircIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Half time gives 1 - 0.866 ≈ 0.134 of end; r above 1 makes the root's argument negative
        // and the result NaN.
        return -end * (Mathf.Sqrt(1.0f - ((current_time /= duration_time) * current_time)) - 1f) + start;
    }
}
