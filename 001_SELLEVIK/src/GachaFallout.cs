/*
 * Trigger zone that removes prizes leaving the play area. A circle collider entering it has its
 * object destroyed and, if that object is a GachaBall, unregistered from the main screen.
 */
using UnityEngine;

public class GachaFallout : MonoBehaviour
{
    [SerializeField]
    private ScreenGachaMachineMain screenGachaMachineMain;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other is CircleCollider2D)
        {
            Destroy(other.gameObject);
            GachaBall ball = other.gameObject.GetComponent<GachaBall>();
            if (ball != null)
            {
                screenGachaMachineMain.RemoveBall(ball);
            }
        }
    }
}
