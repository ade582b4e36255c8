/*
 * Plays a particle drop effect for a gacha ball. It picks one of four pools by the ball's type and
 * rotates through that pool, so successive drops reuse different systems. Start copies each
 * serialized array into a queue. ShowEffect then takes the front system and puts it back at the
 * end, which makes a round robin. Gold balls show nothing, and the chosen system is restarted from
 * a cleared state.
 */
using UnityEngine;

public class DropEffects : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] dropEffectMono;
    private System.Collections.Generic.Queue<ParticleSystem> dropEffectMonoQueue;
    [SerializeField]
    private ParticleSystem[] dropEffectRainbow;
    private System.Collections.Generic.Queue<ParticleSystem> dropEffectRainbowQueue;
    [SerializeField]
    private ParticleSystem[] dropEffectRareRainbow;
    private System.Collections.Generic.Queue<ParticleSystem> dropEffectRareRainbowQueue;
    [SerializeField]
    private ParticleSystem[] dropEffectSuperRainbow;
    private System.Collections.Generic.Queue<ParticleSystem> dropEffectSuperRainbowQueue;

    private ParticleSystem currentSystem;

    void Start()
    {
        // The queues must be built here before any ShowEffect call. Each holds the same systems as
        // its array, in the same order.
        dropEffectMonoQueue = new System.Collections.Generic.Queue<ParticleSystem>(dropEffectMono);
        dropEffectRainbowQueue = new System.Collections.Generic.Queue<ParticleSystem>(dropEffectRainbow);
        dropEffectRareRainbowQueue = new System.Collections.Generic.Queue<ParticleSystem>(dropEffectRareRainbow);
        dropEffectSuperRainbowQueue = new System.Collections.Generic.Queue<ParticleSystem>(dropEffectSuperRainbow);
    }

    public void ShowEffect(GachaBallType type)
    {
        if (type == GachaBallType.Gold)
        {
            return;
        }

        // The checks run from the highest tier down and use >=. A type at or above a tier's value
        // therefore lands in that tier rather than a lower one.
        if (type >= GachaBallType.SuperRainbow)
        {
            if (dropEffectSuperRainbowQueue.Count != 0)
            {
                // Dequeue followed by Enqueue moves the system to the back. With systems A, B and
                // C, successive calls return A, B, C, A.
                currentSystem = dropEffectSuperRainbowQueue.Dequeue();
                dropEffectSuperRainbowQueue.Enqueue(currentSystem);
            }
        }
        else if (type >= GachaBallType.RareRainbow)
        {
            if (dropEffectRareRainbowQueue.Count != 0)
            {
                currentSystem = dropEffectRareRainbowQueue.Dequeue();
                dropEffectRareRainbowQueue.Enqueue(currentSystem);
            }
        }
        else if (type >= GachaBallType.Rainbow)
        {
            if (dropEffectRainbowQueue.Count != 0)
            {
                currentSystem = dropEffectRainbowQueue.Dequeue();
                dropEffectRainbowQueue.Enqueue(currentSystem);
            }
        }
        else
        {
            if (dropEffectMonoQueue.Count != 0)
            {
                currentSystem = dropEffectMonoQueue.Dequeue();
                dropEffectMonoQueue.Enqueue(currentSystem);

                var systems = currentSystem.GetComponentsInChildren<ParticleSystem>();
                foreach (var system in systems)
                {
                    system.startColor = (type == GachaBallType.Gold) ? Color.yellow : Color.white;
                }
            }
        }

        // Stop and Clear remove particles left from the previous use before Play, so a reused
        // system starts fresh.
        currentSystem.Stop();
        currentSystem.Clear();
        currentSystem.Play();
    }
}
