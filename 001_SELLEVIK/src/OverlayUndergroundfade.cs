/*
 * Runs a one-shot fade overlay. Initialize reads the fade type, delay, colour and an apex callback
 * from the data, hides every fade layer, and starts the Fade coroutine. The coroutine waits for
 * the delay, enables the layer for the chosen type, and plays the fade-out animation. Once that
 * finishes it runs the apex callback, plays the fade-in animation, deactivates the overlay and
 * reports to the window callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class OverlayUndergroundfade : UIWindow
{
    // モード
    public enum FADETYPE
    {
        NORMAL_FADE,            // 通常フェード
        TOP_BOTTOM_FADE,        // 上下黒塗り
        STENCIL_FADE,           // 切り抜きフェード
    }

    [SerializeField]
    private GameObject m_normalFade;
    [SerializeField]
    private GameObject m_topBotFade;
    [SerializeField]
    private GameObject m_stencilFade;
    [SerializeField]
    private GameObject m_stencilFadeBg;

    private FADETYPE m_fadeType = FADETYPE.NORMAL_FADE;

    private float m_delay;

    /// <summary>
    /// Invoked once, between the end of the fade-out animation and the start of the fade-in
    /// animation.
    /// </summary>
    private Action m_apexAction;

    private Color m_color = Color.black;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        m_fadeType = UIUtil.GetData<FADETYPE>(data, "fadeType", FADETYPE.NORMAL_FADE);
        m_apexAction = UIUtil.GetData<Action>(data, "apexAction", null);
        m_delay = UIUtil.GetData<float>(data, "delay", 0.0f);
        m_color = UIUtil.GetData<Color>(data, "color", Color.black);

        // Reset runs before the coroutine so layers left over from an earlier run start hidden.
        Reset();
        StartCoroutine(Fade());
    }


    void Reset()
    {
        m_normalFade.SetActive(false);
        m_topBotFade.SetActive(false);
        m_stencilFade.SetActive(false);
        m_stencilFadeBg.SetActive(false);

        // Each layer's alpha is reset to 0.01 rather than 0; Fade sets the same value again on the
        // layer it enables.
        m_normalFade.GetComponent<AnimatedAlpha>().alpha = 0.01f;
        m_topBotFade.GetComponent<AnimatedAlpha>().alpha = 0.01f;
        m_stencilFade.GetComponent<AnimatedAlpha>().alpha = 0.01f;
    }

	private IEnumerator Fade()
    {
        if (m_delay > 0.0f)
        {
            yield return new WaitForSeconds(m_delay);
        }
        switch (m_fadeType)
        {
            case FADETYPE.NORMAL_FADE:
                m_normalFade.SetActive(true);
                m_normalFade.GetComponent<AnimatedAlpha>().alpha = 0.01f;
                // The colour is applied only to the normal and top-bottom layers; the stencil
                // layer keeps its texture's own colour.
                m_normalFade.GetComponent<UITexture>().color = m_color;
                break;
            case FADETYPE.TOP_BOTTOM_FADE:
                m_topBotFade.SetActive(true);
                m_topBotFade.GetComponent<AnimatedAlpha>().alpha = 0.01f;
                m_topBotFade.GetComponent<UITexture>().color = m_color;
                break;
            case FADETYPE.STENCIL_FADE:
                m_stencilFade.SetActive(true);
                m_stencilFade.GetComponent<AnimatedAlpha>().alpha = 0.01f;
                m_stencilFadeBg.SetActive(false);
                UITexture uiTex = m_stencilFade.GetComponent<UITexture>();
                // The mask texture is loaded only when the stencil layer already has a texture
                // assigned.
                if (uiTex.mainTexture != null)
                {
                    Texture tex = AssetManager.LoadGameObject("Images/Underground/UndergroundImages", "Event_Fade_mask", typeof(Texture), false, false, false, false, null) as Texture;
                    uiTex.mainTexture = tex;
                }
                break;
        }

        gameObject.animation.Play("Underground_FadeOut");
        // The stencil background is enabled one frame after the fade-out animation starts.
        yield return null;
        switch (m_fadeType)
        {
            case FADETYPE.STENCIL_FADE:
                m_stencilFadeBg.SetActive(true);
                break;
            default:
                break;
        }
        // Polls once per frame until the fade-out animation stops playing.
        while (gameObject.animation.isPlaying)
        {
            yield return null;
        }
        if (m_apexAction != null)
        {
            m_apexAction();
        }
        yield return null;
        // After the apex callback there is one frame plus 0.1 seconds before the fade-in starts.
        yield return new WaitForSeconds(0.1f);
        gameObject.animation.Play("Underground_FadeIn");
        yield return null;
        while (gameObject.animation.isPlaying)
        {
            yield return null;
        }

        // The overlay is hidden and reset before the window callback runs, so the callback sees it
        // already inactive.
        gameObject.SetActive(false);
        Reset();

        if (m_callback != null)
        {
            m_callback(m_returnData);
        }
    }
}
