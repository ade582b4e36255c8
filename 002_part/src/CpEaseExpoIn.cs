/*
 * Exponential ease-in: 2^(10(r - 1)) of the change, r being the time ratio.
 */
using UnityEngine;


public class CpEaseExpoIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Half time gives 2^-5 ≈ 0.031 of end; the zero check returns start exactly, where the
        // formula would give about 0.001 of end.
        return (current_time == 0) ? start : end * Mathf.Pow(2, 10 * (current_time / duration_time - 1)) + start;
    }
}
