/*
 * Decelerates to start + end/2 by half time with CubicOut, then accelerates through the second
 * end/2 with CubicIn.
 */
using UnityEngine;


public class CpEaseCubicOutIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if (current_time < duration_time / 2)
        {
            return CpEaseCubicOut.Ease(current_time * 2, duration_time, start, end / 2);
        }
        // Both halves run their inner curve at double speed; a quarter of the way in gives 0.875 /
        // 2 = 0.4375 of end.
        return CpEaseCubicIn.Ease(current_time * 2 - duration_time, duration_time, start + end / 2, end / 2);
    }
}
