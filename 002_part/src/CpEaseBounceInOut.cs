/*
 * Uses BounceIn for the first half and BounceOut for the second, each scaled to half the change.
 */
using UnityEngine;


public class CpEaseBounceInOut : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if (current_time < duration_time / 2)
        {
            // start is passed as 0 and added after the 0.5 scale so it is not halved; at half
            // time, the second branch gives start + end/2.
            return CpEaseBounceIn.Ease(current_time * 2, duration_time, 0, end) * 0.5f + start;
        }
        return CpEaseBounceOut.Ease(current_time * 2 - duration_time, duration_time, 0, end) * 0.5f + end * 0.5f + start;
    }
}
