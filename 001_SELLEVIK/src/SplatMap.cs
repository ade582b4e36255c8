using UnityEngine;

/// <summary>
/// Class for rendering splat maps
/// </summary>
public class SplatMap : MonoBehaviour 
{
	public RenderTexture rt;							// the render texture to render to
	private Material mat;								// the material to set the render texture on
	private GameObject m_Stamp;							// stamp object
	private Material StampMaterial;						// stamp material

	private Color m_Color = Color.white;                                                                    // material color
    public Vector3 LastPosition = Vector3.zero;                                                             // last position
    public float TimeToRender = 2f;                                                                         // time to render

	private bool init;                                                                                      // class initialized flag  
	private bool m_ownsRT;                                                                                  // render texture created here

    private int state;                                                                                      // current stamp material state
    private bool m_drawing;                                                                                 // drawing flag
    private bool m_forceDraw;                                                                               // force redraw flag
    private bool m_instantDraw;                                                                             // instant draw flag

    private float m_timer;                                                                                  // current timer
    private bool overrideCamera;                                                                            // override camera flag
	
    /// <summary>
    /// Stardard start
    /// </summary>
	void Start()
	{

	}

    /// <summary>
    /// Class destroyed
    /// </summary>
    void OnDestroy()
    {
        if(mat != null)
            mat.SetTexture("_VisibilityMap", null);
        if(m_ownsRT && rt != null)
        {
            rt.Release();
            Destroy(rt);
        }
        rt = null;
        mat = null;
        m_Stamp = null;
        StampMaterial = null;
    }
	
    /// <summary>
    /// Initializes the splat map class
    /// </summary>
	public void Initialize()
	{
		mat = transform.parent.gameObject.renderer.sharedMaterial;                                          // get parent material
        m_Stamp = transform.parent.FindChild("Stamp").gameObject;                                           // get stamp object


		// Size scales inversely with screen height; at 1536 pixels high this gives 4.
		camera.orthographicSize = 6144f / Screen.height;                                                    // calculate camera map
		// Width fraction is height over width, so the camera covers a square area; a 1536x2048
		// screen gives 0.75.
		camera.rect = new Rect(0,0, ((float) Screen.height) / ((float) Screen.width),1); 
		
		// Formats are tried from least to most memory; if none is supported rt stays null and the
		// parent renderer is disabled below.
		if(rt == null)                                                                                      // verify compatible render texture type
		{
			if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565)){
				Debug.Log("RenderTexture - Using RGB565");
				rt = new RenderTexture(2048,2048,0, RenderTextureFormat.RGB565);
			}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555)){
				Debug.Log("RenderTexture - Using ARGB1555");
				rt = new RenderTexture(2048,2048,0, RenderTextureFormat.ARGB1555);
			}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444)){
				Debug.Log("RenderTexture - Using ARGB4444");
				rt = new RenderTexture(2048,2048,0, RenderTextureFormat.ARGB4444);
			}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB32)){
				Debug.Log("RenderTexture - Using ARGB32 ( ;-;) ");
				rt = new RenderTexture(2048,2048,0, RenderTextureFormat.ARGB32);
			}

			if(rt != null)
			{
				rt.Create();
				m_ownsRT = true;
			}
		}
		
		// The same texture feeds the parent material as its visibility map, so stamps drawn by
		// this camera reveal the map.
		camera.targetTexture = rt;                                                              // set up render texture
        mat.SetTexture("_VisibilityMap", rt);                                                   // assign parent material

		StampMaterial = m_Stamp.renderer.sharedMaterial;                                        // transfer stamp material reference
		
        // check for pixel shaders
		bool materialChecks = true;
		// Reading renderer.material here gives the parent its own material instance, unlike the
		// sharedMaterial taken for mat above.
		if(!StampMaterial.shader.isSupported || !transform.parent.gameObject.renderer.material.shader.isSupported)
		{
			Debug.Log("UNSUPPORTED SHADER FOR STAMP OR CLOUDS");
			materialChecks = false;
		}

        // if shaders not supported, disable parent object
        if (rt == null || !materialChecks)
        {
            Debug.LogWarning("UNSUPPORTED SHADER or No render texture");
            transform.parent.gameObject.renderer.enabled = false;                                 // if unable to use shader, turn off
        }

		// Drawing starts only once init is true; Update and the public calls return until then.
		state = 0;
		init = true;

	}
    
    /// <summary>
    /// Standard update
    /// </summary>
	void Update () 
	{
        if (!init)
            return;                                                                         // exit if un initialized
        if (overrideCamera)
            return;                                                                         // skip if using override

        // check for drawing
        if (m_forceDraw || m_Stamp.transform.localPosition != LastPosition)
        {
            m_forceDraw = false;                                                            // turn off drawing flag

            LastPosition = m_Stamp.transform.localPosition;                                 // mark last position
            camera.enabled = true;                                                          // turn on camera
            state = 0;                                                                      // mark at render start
            // Instant mode sets the timer to the full duration so the stamp reaches full alpha on
            // its first drawing frame.
            if (m_instantDraw)                                                              // instant stamp
                m_timer = TimeToRender;                                                     // draw instantly
            else
                m_timer = 0;                                                                // draw over time
            m_Color.a = 0;                                                                  // set alpha to 0
            StampMaterial.color = m_Color;                                                  // assign color to stamp 
        }

        // State 0 waits one frame, state 1 fades the stamp alpha in, state 2 stops clearing, state
        // 3 lets OnRenderObject turn the camera off.
        if (state < 1)                                                                      // pause at start
            state += 1;
        else if (state == 1)                                                                // if drawing
        {
            camera.enabled = true;                                                          // ensure camera on
            m_drawing = true;
            if (m_timer >= TimeToRender)
                state += 1;

            // Alpha is timer over duration; with TimeToRender 2 and 1 second elapsed the stamp is
            // at 0.5.
            m_Color.a = m_timer / TimeToRender;                                             // calculate render progress
            StampMaterial.color = m_Color;                                                  // set color to stamp
            m_timer += Time.deltaTime;                                                      // update timer
        }
        else if (state == 2)                                                                // drawing finished
        {
            // With clearing off, earlier stamps stay in the texture, so revealed fog accumulates.
            camera.clearFlags = CameraClearFlags.Nothing;                                   // disable clearing
            m_Color.a = 1;                                                                  // force stamp alpha to 1
            StampMaterial.color = m_Color;                                                  // set color

            state += 1;                                                                     // mark as state done
        }
	}

    /// <summary>
    /// Manually toggles the camera
    /// </summary>
    /// <param name="state">New Camera State</param>
    public void ToggleCamera(bool state)
    {
        if (!init)
            return;
        camera.enabled = state;
        // While overridden, Update and DrawSplat do nothing, so the caller owns the camera until
        // it passes false.
        overrideCamera = state;
    }

    /// <summary>
    /// Sets stamp to redraw
    /// </summary>
    /// <param name="instant">Draw instantly</param>
    public void DrawSplat(bool instant = false)
    {
        if (!init)
            return;
        if (overrideCamera)
            return;
        m_forceDraw = true;
        m_instantDraw = instant;
    }

    /// <summary>
    /// Standard on render callback
    /// </summary>
    void OnRenderObject()
    {
        // The camera is switched off only after a finished fade, so the texture keeps its last
        // result and costs nothing until the next stamp.
        if (m_drawing && state == 3)                                                        // if stamp drawing is done
        {
            m_drawing = false;                                                              // turn off drawing flag
            camera.enabled = false;                                                         // turn off camera
            camera.clearFlags = CameraClearFlags.Nothing;                                   // disable clearing
        }
    }
}
