/*
 * Linear ease: end is the change added to start over duration_time.
 */
using UnityEngine;


public class CpEaseLinear : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Start 2, end 3 and half time give 3.5; duration_time must be nonzero for a finite
        // result.
        return end * current_time / duration_time + start;
    }
}
