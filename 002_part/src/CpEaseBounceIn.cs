/*
 * Bounce-in curve built from BounceOut mirrored in both time and value.
 */
using UnityEngine;


public class CpEaseBounceIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // At current_time 0, BounceOut gets duration_time and returns end, so the result is start;
        // at duration_time it returns 0, giving start + end.
        return end - CpEaseBounceOut.Ease(duration_time - current_time, duration_time, 0, end) + start;
    }
}
