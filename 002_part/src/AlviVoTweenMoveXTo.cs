using UnityEngine;

/// <summary>
/// Moves the tween's object along X from where it stands at the start to End, by the eased value
/// (StartValue 0 to EndValue 1 by default). IsLocal moves localPosition, otherwise position.
/// </summary>
public class AlviVoTweenMoveXTo : ICpTween
{
    public bool IsLocal;
    public float End;

    private float start_;

    public void StartTween(AlviVoTween context)
    {
        start_ = IsLocal ? context.transform.localPosition.x : context.transform.position.x;
    }

    public void UpdateTween(float value, AlviVoTween context)
    {
        float x = start_ + (End - start_) * value;
        if (IsLocal)
        {
            Vector3 pos = context.transform.localPosition;
            pos.x = x;
            context.transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = context.transform.position;
            pos.x = x;
            context.transform.position = pos;
        }
    }
}
