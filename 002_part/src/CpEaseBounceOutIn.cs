/*
 * Bounces out to start + end/2 over the first half, then bounces in over the second half for the
 * remaining end/2.
 */
using UnityEngine;


public class CpEaseBounceOutIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if (current_time < duration_time / 2)
        {
            return CpEaseBounceOut.Ease(current_time * 2, duration_time, start, end / 2);
        }
        // The second half's clock restarts at 0; at a quarter of the time, the first branch gives
        // 0.766 / 2 ≈ 0.383 of end.
        return CpEaseBounceIn.Ease(current_time * 2 - duration_time, duration_time, start + end / 2, end / 2);
    }
}
