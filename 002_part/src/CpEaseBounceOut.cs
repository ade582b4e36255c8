/*
 * Bounce-out curve made of four parabolas on the normalized time, each meeting end at its edges.
 */
using UnityEngine;

public class CpEaseBounceOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Segment edges sit at 1/2.75 ≈ 0.364, 0.727 and 0.909 of the duration, and the later
        // segments dip below end by 0.25, 0.0625 and 0.015625 of end. Example: ratio 0.5 gives
        // 7.5625 × 0.0455² + 0.75 ≈ 0.766.
        if ((current_time /= duration_time) < (1 / 2.75f))
        {
            return end * (7.5625f * current_time * current_time) + start;
        }
        if (current_time < (2 / 2.75f))
        {
            return end * (7.5625f * (current_time -= (1.5f / 2.75f)) * current_time + .75f) + start;
        }
        if (current_time < (2.5f / 2.75f))
        {
            return end * (7.5625f * (current_time -= (2.25f / 2.75f)) * current_time + .9375f) + start;
        }
        return end * (7.5625f * (current_time -= (2.625f / 2.75f)) * current_time + .984375f) + start;
    }
}
