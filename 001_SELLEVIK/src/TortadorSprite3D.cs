/*
 * Animates a sprite sheet of XCount by YCount frames by setting the _MainTex scale and offset on
 * the renderer's material each Update. Frames advance by AnimSpd every AnimDelay Update calls, so
 * speed follows the frame rate. At the end the frame either wraps to 0 or holds on the last frame.
 * Playback is controlled through the GoTo methods, and IsBillboard turns the object to match the
 * main camera.
 */
using UnityEngine;

public class TortadorSprite3D : MonoBehaviour
{
	//==============================FIELD
	public  int     XCount = 1;
	public  int     YCount = 1;
	public  int     AnimDelay = 5;
	public  int     AnimSpd = 1;
	public  int     InitialFrame;
    public  bool    IsBillboard;
    public  bool    PlayOnAwake = true;
    public  bool    IsLoop = true;
    public  bool    UseSharedMaterial =true;
    
    
	//================ Private
	private	int		m_sFrameMax = 1;
	private	int		m_sCounter;
	private	int		m_sFrameNow;
	private	bool	m_bIsPlay;
	
	public	virtual	void	Start()
	{
		if(!renderer)
		{
			Debug.Log("--[ TORTADOR_SPRITE_3D ]Material not Found!!");
		}

		// PlayOnAwake is checked in Start, not Awake.
		if(PlayOnAwake)
		{
			GoToAndPlayInitial();
		}

	}

	public	virtual	void	Update()
	{
		
		if(renderer == null)
		{
			Debug.Log("--[ TORTADOR_SPRITE_3D ]Renderer not Found!!");
			return;
		}

		if(renderer.sharedMaterial == null)
		{
			Debug.Log("--[ TORTADOR_SPRITE_3D ]Material not Found!!");
			return;
		}

		//billborad
		if(IsBillboard)
		{
			transform.rotation = Camera.main.transform.rotation;
		}
		

		// Recomputed every Update, so GetFrameMax returns 1 until the first Update runs.
		m_sFrameMax =       XCount * YCount;

		if(m_bIsPlay)
		{
			m_sCounter++;
			// With AnimDelay 5 the frame advances on every fifth Update, about 12 times a second
			// at 60 fps.
			if(m_sCounter >= AnimDelay)
			{
				m_sCounter = 0;
				
				m_sFrameNow += AnimSpd;
				// Overshoot is not carried: with 6 frames and AnimSpd 4, frame 4 becomes 8, then 0
				// when looping or 5 when not.
				if(m_sFrameNow >= m_sFrameMax)
				{
                    if(IsLoop)
                    {
					    m_sFrameNow = 0;
                    }
                    else
                    {
                        m_sFrameNow = m_sFrameMax -1;
                    }
				}
			}
		}
		
		Vector2		vTexOffset 	= new Vector2( );
		Vector2		vTexTile 	= new Vector2( );
		
		//compute tex address
		ComputeTextureAddress(m_sFrameNow, out vTexOffset, out vTexTile);

        // Changing sharedMaterial affects every renderer that shares the material;
        // renderer.material gives this renderer its own copy instead.
        if(UseSharedMaterial)
        {
		    renderer.sharedMaterial.SetTextureScale("_MainTex", vTexTile);
		    renderer.sharedMaterial.SetTextureOffset("_MainTex", vTexOffset);
        }
        else
        {
            renderer.material.SetTextureScale("_MainTex", vTexTile);
            renderer.material.SetTextureOffset("_MainTex", vTexOffset);
        }
	}

	private	void	ComputeTextureAddress(int sFrameNow, out Vector2 vTexOffset, out Vector2 vTexTile)
	{
		float fRow = (sFrameNow/XCount);
		
		
		vTexOffset.x =  (float)(sFrameNow % XCount)/(float)XCount;
		
		//修正高起點位置  跳回 1 - 1/2 - 1/2  
		//再修正終點位置的 計算公式
		vTexOffset.y =  (float)(sFrameNow/XCount)/(float)YCount;
		// The two lines reduce to (YCount - row - 1) / YCount, which puts row 0 at the top of the
		// texture. For example, with XCount 4 and YCount 2, frame 5 is column 1, row 1, at offset
		// (0.25, 0).
		vTexOffset.y +=  (float)(YCount - 2*fRow - 1)/(float)YCount;
		
		
		vTexTile.x = 1.0f/XCount;
		vTexTile.y = 1.0f/YCount;
		
	}


	public	void	ShowFrame0()
	{
		if(!renderer)
		{
			Debug.Log("--[TORTADOR_ERROR]Renderer not set!!");
			return;
		}

		if(!renderer.sharedMaterial)
		{
			Debug.Log("--[TORTADOR_ERROR]Material not Found! Use shader : TORTADOR/tortador_Sprite3D");
			return;
		}

		Vector2		vTexOffset 	= new Vector2( );
		Vector2		vTexTile 	= new Vector2( );
		
		//compute tex address
		ComputeTextureAddress(0, out vTexOffset, out vTexTile);

        if(UseSharedMaterial)
        {
            renderer.sharedMaterial.SetTextureScale("_MainTex", vTexTile);
            renderer.sharedMaterial.SetTextureOffset("_MainTex", vTexOffset);
        }
        else
        {
            renderer.material.SetTextureScale("_MainTex", vTexTile);
            renderer.material.SetTextureOffset("_MainTex", vTexOffset);
        }

	}
	
	//==============================FLASH API
	public	virtual	void	GoToAndPlay(int sFrame)
	{
		
		m_sCounter 		= 0;
		m_sFrameNow		= sFrame;
		m_bIsPlay		= true;
	}

	public	virtual	void	GoToAndStop(int sFrame)
	{
		
		m_sCounter 		= 0;
		m_sFrameNow		= sFrame;
		m_bIsPlay		= false;
	}

	public	virtual	void	GoToAndPlayInitial()
	{
		GoToAndPlay( InitialFrame );
	}

	public	virtual	void	GoToAndStopInitial(  )
	{
		GoToAndStop( InitialFrame );
	}

    /// <summary>
    /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
    /// added or reset.
    /// </summary>
    public virtual void Reset()
    {
        GoToAndStop(0);
    }

	//============ PUBLIC API
	public	int		GetFrameNow()
	{
		return	m_sFrameNow;
	}

	public	int		GetFrameMax()
	{
		return m_sFrameMax;
	}
}
