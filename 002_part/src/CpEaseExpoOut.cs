/*
 * Exponential ease-out: 1 - 2^(-10r) of the change, r being the time ratio.
 */
using UnityEngine;


public class CpEaseExpoOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Half time gives 1 - 2^-5 ≈ 0.969 of end; equality with duration_time returns start + end
        // instead of about 0.999 of end.
        return (current_time == duration_time) ? start + end : end * (-Mathf.Pow(2, -10 * current_time / duration_time) + 1) + start;
    }
}
