/*
 * Loops a set of UI textures through colour flashes with iTween. Each flash tweens from white to
 * the next colour in crystalColors, then back to white, then starts the next flash. The oncomplete
 * callbacks chain ChangeColor and RestoreColor endlessly, and SetColor receives every interpolated
 * value and applies it to all the textures.
 */
using System.Collections;
using UnityEngine;

public class CrystalColor : MonoBehaviour
{
    [SerializeField]
    private Color[] crystalColors;
    private int colorIndex = 0;
    [SerializeField]
    private UITexture[] crystalTextures;

    private Hashtable tweenData;
    private Hashtable restoreTweenData;
    private float tweenDuration = 1f;

    private void Start()
    {
        Debug.Log("Start crystal color");
        tweenData = new Hashtable() {
            { "time", tweenDuration },
            { "from", Color.white },
            { "to", crystalColors[colorIndex] },
            { "oncomplete", "RestoreColor" },
            { "onupdate", "SetColor" }
        };
        restoreTweenData = new Hashtable() {
            { "time", tweenDuration },
            { "from", crystalColors[colorIndex] },
            { "to", Color.white },
            { "oncomplete", "ChangeColor" },
            { "onupdate", "SetColor" }
        };

        ChangeColor();
    }

    public void ChangeColor()
    {
        if (crystalColors != null)
        {
            // The index advances before it is used. With three colours the flashes run 1, 2, 0, 1,
            // so index 0 is first shown on the third flash.
            colorIndex += 1;
            if (colorIndex >= crystalColors.Length)
            {
                colorIndex = 0;
            }

            tweenData["to"] = crystalColors[colorIndex];
            // A random duration between 0.5 and 1 second is stored so that RestoreColor fades back
            // over the same time as the flash it follows.
            tweenDuration = Random.Range(0.5f, 1f);
            tweenData["time"] = tweenDuration;
            iTween.ValueTo(gameObject, tweenData);
        }
    }

    public void RestoreColor()
    {
        restoreTweenData["from"] = crystalColors[colorIndex];
        restoreTweenData["time"] = tweenDuration;
        iTween.ValueTo(gameObject, restoreTweenData);
    }

    void SetColor(Color updatedColor)
    {
        foreach (var crystalTexture in crystalTextures)
        {
            crystalTexture.color = updatedColor;
        }
    }
}
