/*
 * Elastic curve split at half time: a growing oscillation into start + end/2, then a decaying one
 * toward start + end.
 */
using UnityEngine;


public class CpEaseElasticInOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        // Rescales time to 0..2, and exactly 2 returns start + end. At 1, the second branch gets 0
        // and sin(-π/2) = -1, giving start + end/2.
        if ((current_time = current_time / (duration_time / 2)) == 2)
        {
            return start + end;
        }
        // period is 0.45 × duration_time, a wider wave than the 0.3 used by ElasticIn and
        // ElasticOut.
        float period = duration_time * (0.3f * 1.5f);
        float s = period / 4;
        if (current_time < 1)
        {
            return -.5f * (end * Mathf.Pow(2, 10 * (current_time -= 1)) * Mathf.Sin((current_time * duration_time - s) * (2.0f * Mathf.PI) / period)) + start;
        }
        return end * Mathf.Pow(2, -10 * (current_time -= 1)) * Mathf.Sin((current_time * duration_time - s) * (2.0f * Mathf.PI) / period) * 0.5f + end + start;
    }
}
