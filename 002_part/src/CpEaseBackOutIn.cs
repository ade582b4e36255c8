/*
 * BackOut at double speed over the first half carries the value through end/2, then BackIn carries
 * it from start + end/2 through the rest.
 */
using UnityEngine;


public class CpEaseBackOutIn : ICpEase
{
    public float DoEasing(float current_time, float duration_time, float start, float end, AlviVoTween context)
    {
        return Ease(current_time, duration_time, start, end);
    }

    public static float Ease(float current_time, float duration_time, float start, float end)
    {
        if (current_time < duration_time / 2)
        {
            return CpEaseBackOut.Ease(current_time * 2, duration_time, start, end / 2);
        }
        // 2 × current_time - duration_time restarts the inner clock at 0 at half time; a quarter
        // of the way in, the first branch already gives ≈ 0.544 of end.
        return CpEaseBackIn.Ease(current_time * 2 - duration_time, duration_time, start + end / 2, end / 2);
    }
}
