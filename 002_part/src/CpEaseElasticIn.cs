/*
 * Elastic ease-in: a sine oscillation whose amplitude grows by powers of two, reaching start + end
 * at duration_time.
 */
using UnityEngine;


public class CpEaseElasticIn : ICpEase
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
        // duration_time cancels against period (0.3 × duration_time), so the wave has about 3.3
        // cycles over the run whatever the duration; exact ratio 1 is caught above.
        return -(end * Mathf.Pow(2, 10 * (current_time -= 1)) * Mathf.Sin((current_time * duration_time - current_amplitude) * (2.0f * Mathf.PI) / period)) + start;
    }
}
