/*
 * Elastic ease-out: overshoots and oscillates around start + end, with the amplitude halving every
 * tenth of the run.
 */
using UnityEngine;


public class CpEaseElasticOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if ((current_time /= duration_time) == 1)
        {
            return start + end;
        }
        float period = duration_time * 0.3f;
        float current_amplitude = period / 4;
        // At ratio 0 the sine is sin(-π/2) = -1, so -end + end leaves start; exact ratio 1 is
        // caught above.
        return end * Mathf.Pow(2, -10 * current_time) * Mathf.Sin((current_time * duration_time - current_amplitude) * (2.0f * Mathf.PI) / period) + end + start;
    }
}
