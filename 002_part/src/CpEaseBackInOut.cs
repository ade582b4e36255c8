/*
 * Back curve split at half time: each half covers end/2, the first dipping below start and the
 * second overshooting before settling at start + end.
 */
using UnityEngine;


public class CpEaseBackInOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        float backOvershootConstant = 1.70158f; // Penetration quantity
        // Rescales current_time to 0..2 over the duration.
        if ((current_time = current_time / (duration_time / 2)) < 1)
        {
            // The compound assignment runs before the subtraction reads the constant, so both
            // terms use 1.70158 × 1.525 ≈ 2.595; at a quarter of the time with end 1, the value is
            // ≈ -0.100.
            return end / 2 * (current_time * current_time * (((backOvershootConstant *= (1.525f)) + 1) * current_time - backOvershootConstant)) + start;
        }
        return end / 2 * ((current_time -= 2) * current_time * (((backOvershootConstant *= (1.525f)) + 1) * current_time + backOvershootConstant) + 2) + start;
    }
}
