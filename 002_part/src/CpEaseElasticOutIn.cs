/*
 * A decaying oscillation settles at start + end/2 in the first half, then a growing one ends at
 * start + end.
 */
using UnityEngine;


public class CpEaseElasticOutIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if (current_time < duration_time / 2)
        {
            return CpEaseElasticOut.Ease(current_time * 2, duration_time, start, end / 2);
        }
        // Each inner call covers half the change at double speed; at half time ElasticIn receives
        // 0 and starts near the midpoint.
        return CpEaseElasticIn.Ease(current_time * 2 - duration_time, duration_time, start + end / 2, end / 2);
    }
}
