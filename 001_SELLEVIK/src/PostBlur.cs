using UnityEngine;
 
/// <summary>
/// Four tap cone.
/// This is an example of a more complex blur setup.
/// This blur has a "cone" like filter kernel (gradually decreasing influence with distance)
/// and is performed in 2 passes, 4 taps each pass.
/// </summary>
[ExecuteInEditMode]
 
public class PostBlur : MonoBehaviour {
 
    // Blur iterations - larger number means more blur.
    public int iterations = 1;
     
    // Blur spread for each iteration. Lower values
    // give better looking blur, but require more iterations to
    // get large enough blur.
    public float iterationSpread = 1f;
 
    // Blur Shader
    public Shader blurShader;
	public float blurOffset = 6f;
	private Material m_Material;
	public Color color = Color.white;
    /// <summary>
    /// The material is created on first use and is never saved with the scene. OnDisable destroys
    /// it, and the next access builds a new one.
    /// </summary>
    protected Material material   {

        get {
           
			if (m_Material == null)
            
			{
				m_Material = new Material (blurShader);
				m_Material.hideFlags = HideFlags.DontSave;
			}
			return m_Material;
        }
    }
 	
    protected void OnDisable() {

        if (m_Material) {
            DestroyImmediate( m_Material );
        }
 
    }
 
    protected void Start() {
 
        // Disable if we don't support image effects
        if (!SystemInfo.supportsImageEffects) {
            enabled = false;
            return;
        }
 
        // Disable the image effect if the shader can't
        // run on the users graphics card
        if (!blurShader || !material.shader.isSupported) {
            enabled = false;
            return;
        }
    }
 
        // Performs one blur iteration.
    public void FourTapCone (RenderTexture source, RenderTexture dest, int iteration) {
        // The offset grows with each iteration. With a spread of 1, the taps sit at 0.5, 1.5, 2.5
        // and so on.
        float off = 0.5f + iteration*iterationSpread;
		Graphics.BlitMultiTap (source, dest, material,
							   new Vector2( -off, -off ),
							   new Vector2( -off,  off ),
							   new Vector2(  off,  off ),
							   new Vector2(  off, -off )
							   );
    }
 
    // Downsamples the texture to a quarter resolution.
    private void DownSample4x (RenderTexture source, RenderTexture dest) {
        float off = 1f * blurOffset;
		Graphics.BlitMultiTap (source, dest, material,
							   new Vector2( -off, -off ),
							   new Vector2( -off,  off ),
							   new Vector2(  off,  off ),
							   new Vector2(  off, -off )
							   );
    }
 
    // Called by the camera to apply the image effect
    void OnRenderImage ( RenderTexture source, RenderTexture destination) {
		// Half the width and half the height is a quarter of the pixels. For example, 1920x1080
		// becomes 960x540.
		int rtW = source.width / 2;
		int rtH = source.height / 2;

		// The tint is set every frame, so changes made in the inspector show at once.
		material.color = color;

		// downsample
		RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0);

		DownSample4x (source, rt);

		
		// Each pass writes into a fresh temporary texture and releases the previous one, so only
		// one is held after the loop. With 0 iterations, the downsampled image is copied straight
		// to the output.
		for(int i = 0; i < iterations; i++) {
			
			RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0);
			FourTapCone (rt, rt2, i);
			RenderTexture.ReleaseTemporary(rt);
			rt = rt2;
		}

        Graphics.Blit(rt, destination);

        RenderTexture.ReleaseTemporary(rt);
    }
 
}
