/*
 * Plays sound effects through a singleton that is created on first use and persists across scenes.
 * The singleton tracks SEData wrappers around AudioSources. Each SEData keeps its own volume and
 * pitch and multiplies them by the manager's global rates, so changing a global rate walks
 * m_SEDataList and reapplies it. A played clip gets a new GameObject and AudioSource owned by the
 * manager. Clips on m_StopDestroyList are destroyed once Update sees them stop. Existing
 * AudioSources are wrapped without being owned, and an SEManagerSEDataRemover on their GameObject
 * unregisters them.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------
//! SE管理
//----------------------------------------------------
public class SEManager : MonoBehaviour 
{
	//----------------------------------------------------
	//! シングルトン
	//----------------------------------------------------
	private static SEManager		s_This = null;
	/// <summary>
	/// Set in OnDestroy so GetInstance calls during teardown don't build a fresh manager. From then
	/// on it returns the destroyed instance, which compares equal to null.
	/// </summary>
	private static bool				s_IsShuttingDown = false;
	public static SEManager GetInstance() 
	{
		if( s_This == null && !s_IsShuttingDown )
		{
			// The manager is created on the first GetInstance call.
			s_This = Instantiate();
		}
		return s_This;
	}

	//----------------------------------------------------
	//! 最大聞こえる範囲
	//----------------------------------------------------
	private const		float		DEFAULT_MAXDISTANCE = 100.0f;

	//----------------------------------------------------
	//! インスタンス生成
	//----------------------------------------------------
	private static SEManager Instantiate() 
	{	
		GameObject obj = new GameObject( "SEManager" );
		// Keeps the manager and its lists alive across scene loads.
		DontDestroyOnLoad( obj );
		SEManager script = obj.AddComponent< SEManager >();
		// Initialization runs here rather than in Awake, so the lists are null until _Initialize
		// returns. Update checks for that.
		script._Initialize();
		return script;
	}
	
    //! 初期化
    public void _Initialize() 
	{
		m_VolumeRate = 1.0f;
		m_PitchRate = 1.0f;	
		m_IsMute = false;
		m_SEDataList = new List< SEData >();
		m_StopDestroyList = new List< SEData >();
	}

    //! 更新
    void Update() 
	{
		if( m_StopDestroyList != null )
		{
			// i only advances past entries still playing. Every entry in this list wraps a created
			// clip, so StopDestroy removes it and the next entry slides into slot i.
			int i = 0;
			while( i < m_StopDestroyList.Count )
			{
				if( !m_StopDestroyList[ i ].IsPlaying() )
				{
					StopDestroy( m_StopDestroyList[ i ] );
				}
				else
				{
					++i;
				}
			}
		}
	}
	void OnDestroy()
	{
		// Marks shutdown so later GetInstance calls don't create a new manager.
		s_IsShuttingDown = true;
	}


	//----------------------------------------------------
	//! 再生
	//----------------------------------------------------
	public SEData Play( AudioClip clip, Transform trans )
	{
		// Defaults to destroying the sound's object once it stops.
		return Play( clip, trans, true );
	}
	//----------------------------------------------------
	//! 再生
	//----------------------------------------------------
	public SEData Play( AudioClip clip, Transform trans, bool isStopDestroy )
	{
		SEData seData = GenerateSEData( clip, trans, isStopDestroy );
		if( seData != null )
		{
			seData.Play();			
		}		
		return seData;
	}
	//----------------------------------------------------
	//! SEData作成
	//----------------------------------------------------
	public SEData GenerateSEData( AudioClip clip, Transform trans, bool isStopDestroy )
	{
		if( clip == null )
		{
			return null;
		}

		SEData seData = new SEData();
		seData._CreateAudioSource( clip );
		// trans must be non-null. The source starts at trans's position and, once parented, moves
		// with it.
		seData._SetPosition( trans.position );
		seData._SetParent( trans );
		seData.SetLoop( false );
		// With linear rolloff, the sound fades to silence at 100 units from the listener.
		seData.SetMaxDistance( DEFAULT_MAXDISTANCE );
		seData.SetAudioRolloffMode( AudioRolloffMode.Linear );
		seData.Stop();

		m_SEDataList.Add( seData );
		if( isStopDestroy )
		{
			// An entry queued here but not yet playing is destroyed on the next Update unless the
			// caller plays it before then.
			m_StopDestroyList.Add( seData );
		}
		return seData;
	}
	//----------------------------------------------------
	//! 変更可能な再生
	//----------------------------------------------------
	public SEData PlayPosition( AudioClip clip, Vector3 pos )
	{
		if( clip == null )
		{
			return null;
		}

		SEData seData = new SEData();
		seData._CreateAudioSource( clip );
		seData._SetPosition( pos );
		seData.SetLoop( false );
		seData.SetMaxDistance( DEFAULT_MAXDISTANCE );
		seData.SetAudioRolloffMode( AudioRolloffMode.Linear );
		// Plays immediately and is always queued for destruction. It has no parent, so it stays at
		// pos.
		seData.Play();
		
		m_SEDataList.Add( seData );
		m_StopDestroyList.Add( seData );
		return seData;
	}
	//----------------------------------------------------
	//! 再生
	//----------------------------------------------------
	public SEData Play2D( AudioClip clip )
	{
		return Play2D( clip, true );
	}
	//----------------------------------------------------
	//! 再生
	//----------------------------------------------------
	public SEData Play2D( AudioClip clip, bool isStopDestroy )
	{
		// Without a position, distance or rolloff setting, the source keeps Unity's AudioSource
		// defaults.
		SEData seData = GenerateSEData2D( clip, isStopDestroy );
		if( seData != null )
		{
			seData.Play();
		}		
		return seData;
	}
	//----------------------------------------------------
	//! SEData作成
	//----------------------------------------------------
	public SEData GenerateSEData2D( AudioClip clip, bool isStopDestroy )
	{
		if( clip == null )
		{
			return null;
		}
		
		SEData seData = new SEData();
		seData._CreateAudioSource( clip );
		seData.SetLoop( false );
		seData.Stop();
		
		m_SEDataList.Add( seData );
		if( isStopDestroy )
		{
			m_StopDestroyList.Add( seData );
		}
		return seData;
	}
    //----------------------------------------------------
    //! 再生
    //----------------------------------------------------
    public SEData Play( AudioSource source )
	{
		if( source == null )
		{
			return null;
		}
		// Reuses the existing wrapper for this source if one exists, found by a linear search of
		// m_SEDataList.
		SEData seData = FindSEData( source );		
		if( seData == null )
		{
			seData = new SEData();
			seData._SetAudioSource( source );
			// The remover takes the wrapper off m_SEDataList when the source's GameObject is
			// destroyed.
			AddSERemover( source, seData );
			m_SEDataList.Add( seData );
		}
		// Looping is forced off each time an existing source is played through the manager.
		seData.SetLoop( false );
		seData.Play();
		
		return seData;
	}
	//----------------------------------------------------
	//! 変更可能な再生
	//----------------------------------------------------
	public SEData PlayPosition( AudioSource source, Vector3 pos )
	{
		if( source == null )
		{
			return null;
		}
		SEData seData = FindSEData( source );		
		if( seData == null )
		{
			seData = new SEData();
			seData._SetAudioSource( source );
			AddSERemover( source, seData );			
			m_SEDataList.Add( seData );
		}
		// Moves the caller's own AudioSource transform to pos.
		seData._SetPosition( pos );
		seData.SetLoop( false );
		seData.Play();
		
		return seData;
	}

	//----------------------------------------------------
	//! 全てのSEの音量を調整
	//----------------------------------------------------
	public void SetAllVolumeRate( float volume )
	{
		m_VolumeRate = volume;
		// Clamped to 0 through 1, so 1.5 becomes 1. The pitch rate is not clamped.
		if( m_VolumeRate < 0.0f )
		{
			m_VolumeRate = 0.0f;
		}
		if( m_VolumeRate > 1.0f )
		{
			m_VolumeRate = 1.0f;
		}
		for( int i = 0; i < m_SEDataList.Count; ++i )
		{
			// Each SEData recomputes its own volume multiplied by the new rate.
			m_SEDataList[ i ]._UpdateVolume();
		}
	}
	//----------------------------------------------------
	//! 全てのSEのピッチを調整
	//----------------------------------------------------
	public void SetAllPitchRate( float pitch )
	{
		m_PitchRate = pitch;		
		for( int i = 0; i < m_SEDataList.Count; ++i )
		{
			m_SEDataList[ i ]._UpdatePitch();
		}
	}
	//----------------------------------------------------
	//! 全てのSEのミュート切り替え
	//----------------------------------------------------
	public void SetAllMute( bool isMute )
	{
		m_IsMute = isMute;
		for( int i = 0; i < m_SEDataList.Count; ++i )
		{
			// Overwrites any mute that was set on an individual source.
			m_SEDataList[ i ]._SetMute( isMute );
		}
	}
	//----------------------------------------------------
	//! 全てのSEの音量を取得
	//----------------------------------------------------
	public float GetAllVolumeRate()
	{ 
		return m_VolumeRate; 
	}
	//----------------------------------------------------
	//! 全てのSEのピッチを取得
	//----------------------------------------------------
	public float GetAllPitchRate()
	{ 
		return m_PitchRate; 
	}
	//----------------------------------------------------
	//! 全てのSEのミュートを取得
	//----------------------------------------------------
	public bool GetAllMute()
	{
		return m_IsMute;
	}

	//----------------------------------------------------
	//! 停止して破棄
	//----------------------------------------------------
	public void StopDestroy( SEData seData )
	{		
		// Created sources are unregistered and their GameObject destroyed. Wrapped sources are
		// only stopped and stay registered.
		if( seData.IsCreateClip() )
		{
			m_SEDataList.Remove( seData );
			m_StopDestroyList.Remove( seData );
			seData.Stop();
			seData._DestroyAudioSource();
		}
		else
		{
			seData.Stop();
		}
	}
	//----------------------------------------------------
	//! SEDataリストから除外
	//----------------------------------------------------
	public void _RemoveSEDataList( SEData seData )
	{
		// Called by SEManagerSEDataRemover when a wrapped source's object goes away.
		if( m_SEDataList != null && seData != null )
		{
			m_SEDataList.Remove( seData );
		}
	}


	//----------------------------------------------------
	//! SEData検索
	//----------------------------------------------------
	private SEData FindSEData( AudioSource source )
	{
		for( int i = 0; i < m_SEDataList.Count; ++i )
		{
			if( m_SEDataList[ i ]._CheckAudioSource( source ) )
			{
				return m_SEDataList[ i ];
			}
		}
		return null;
	}
	//----------------------------------------------------
	//! SERemover追加
	//----------------------------------------------------
	private void AddSERemover( AudioSource source, SEData seData )
	{
		// A GameObject gets one remover. SetSEData replaces and unregisters any earlier wrapper,
		// so only one AudioSource per object stays tracked.
		SEManagerSEDataRemover remover = source.gameObject.GetComponent< SEManagerSEDataRemover >();
		if( remover == null )
		{
			remover = source.gameObject.AddComponent< SEManagerSEDataRemover >();
		}
		remover.SetSEData( seData );
	}



    //----------------------------------------------------
    //! クラス.SEデータ
    //----------------------------------------------------
    public class SEData
	{
		//----------------------------------------------------
		//! コンストラクタ
		//----------------------------------------------------
		public SEData()
		{
			m_AudioSource	= null;
			m_Volume		= 1.0f;
			m_Pitch			= 1.0f;
			// The default is true. _SetAudioSource sets it to false for wrapped sources.
			m_IsCreateClip	= true;
		}
		//----------------------------------------------------
		//! 音量を調整
		//----------------------------------------------------
		public void SetVolume( float volume )
		{
			m_Volume = volume;
			// The applied volume is this value times the global rate, for example 0.5 × 0.8 = 0.4.
			_UpdateVolume();
		}
		//----------------------------------------------------
		//! 音量を取得
		//----------------------------------------------------
		public float GetVolume()
		{
			return m_Volume;
		}
		//----------------------------------------------------
		//! ピッチを調整
		//----------------------------------------------------
		public void SetPitch( float pitch )
		{
			m_Pitch = pitch;
			// The applied pitch is this value times the global pitch rate.
			_UpdatePitch();
		}
		//----------------------------------------------------
		//! ピッチを取得
		//----------------------------------------------------
		public float GetPitch()
		{
			return m_Pitch;
		}
		//----------------------------------------------------
		//! ミュート取得
		//----------------------------------------------------
		public bool IsMute()
		{
			if( m_AudioSource != null )
			{
				return m_AudioSource.mute;
			}			
			return false;
		}
		//----------------------------------------------------
		//! ループするか
		//----------------------------------------------------
		public void SetLoop( bool loop )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.loop = loop;
			}
		}		
		//----------------------------------------------------
		//! ループするか
		//----------------------------------------------------
		public bool IsLoop()
		{
			if( m_AudioSource != null )
			{
				return m_AudioSource.loop;
			}			
			return false;
		}
		//----------------------------------------------------
		//! 最大聞こえる範囲
		//----------------------------------------------------
		public void SetMaxDistance( float distance )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.maxDistance = distance;
			}
		}
		//----------------------------------------------------
		//! 最大聞こえる範囲
		//----------------------------------------------------
		public float GetMaxDistance()
		{
			if( m_AudioSource != null )
			{
				return m_AudioSource.maxDistance;
			}			
			return 0.0f;
		}
		//----------------------------------------------------
		//! 音のフォールオフ
		//----------------------------------------------------
		public void SetAudioRolloffMode( AudioRolloffMode mode )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.rolloffMode = mode;
			}
		}
		//----------------------------------------------------
		//! ドップラー効果をどのくらいの度合でかけるか
		//----------------------------------------------------
		public void SetDopplerLevel( float dopplerLevel )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.dopplerLevel = dopplerLevel;
			}
		}
		//----------------------------------------------------
		//! ドップラー効果をどのくらいの度合でかけるか
		//----------------------------------------------------
		public float GetDopplerLevel()
		{
			if( m_AudioSource != null )
			{
				return m_AudioSource.dopplerLevel;
			}			
			return 0.0f;
		}
		//----------------------------------------------------
		//! 再生
		//----------------------------------------------------
		public void Play()
		{
			if( m_AudioSource != null )
			{
				// A sound that is already playing is not restarted.
				if( !m_AudioSource.isPlaying )
				{
					m_AudioSource.Play();
				}
			}
		}
		//----------------------------------------------------
		//! 停止
		//----------------------------------------------------
		public void Stop()
		{
			if( m_AudioSource != null )
			{
				if( m_AudioSource.isPlaying )
				{
					m_AudioSource.Stop();	
				}
			}
		}
		//----------------------------------------------------
		//! 再生中か？
		//----------------------------------------------------
		public bool IsPlaying()
		{
			if( m_AudioSource != null )
			{
				return m_AudioSource.isPlaying;
			}			
			return false;
		}
		//----------------------------------------------------
		//! 作成したクリップか？
		//----------------------------------------------------
		public bool IsCreateClip()
		{
			return m_IsCreateClip; 
		}
		//----------------------------------------------------
		//! 使用可能か？
		//----------------------------------------------------
		public bool IsAlive()
		{			
			// False before a source is set and after _DestroyAudioSource. A destroyed Unity
			// AudioSource also compares equal to null.
			return m_AudioSource != null;
		}
		//----------------------------------------------------
		//! SEManager更新
		//----------------------------------------------------
		public void _SetMute( bool mute )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.mute = mute;
			}
		}
		//----------------------------------------------------
		//! ペアレント登録
		//----------------------------------------------------
		public void _SetParent( Transform trans )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.transform.parent = trans;
			}
		}
		//----------------------------------------------------
		//! 位置設定
		//----------------------------------------------------
		public void _SetPosition( Vector3 pos )
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.transform.position = pos;
			}
		}
		//----------------------------------------------------
		//! 作成
		//----------------------------------------------------
		public void _CreateAudioSource( AudioClip clip )
		{
			// clip must be non-null because its name is read. The public callers check this first.
			GameObject obj = new GameObject( "SE_" + clip.name );
			GameObject.DontDestroyOnLoad( obj );
			m_AudioSource = obj.AddComponent< AudioSource >();
			m_AudioSource.clip = clip;
			m_IsCreateClip = true;			
			_UpdateVolume();
			_UpdatePitch();
			// Takes the current global mute so a new sound follows SetAllMute.
			_SetMute( SEManager.GetInstance().GetAllMute() );
		}
		//----------------------------------------------------
		//! 設定
		//----------------------------------------------------
		public void _SetAudioSource( AudioSource audioSource )
		{
			// The source's current volume and pitch become the base values, and the global rates
			// are applied on top.
			m_Volume = audioSource.volume;
			m_Pitch = audioSource.pitch;
			m_AudioSource = audioSource;
			m_IsCreateClip = false;
			_UpdateVolume();
			_UpdatePitch();
			_SetMute( SEManager.GetInstance().GetAllMute() );
		}
		//----------------------------------------------------
		//! ボリューム更新
		//----------------------------------------------------
		public void _UpdateVolume()
		{
			if( m_AudioSource != null )
			{
				// Looked up through GetInstance on every update, so a later rate change reaches
				// this source.
				m_AudioSource.volume = m_Volume * SEManager.GetInstance().GetAllVolumeRate();
			}
		}
		//----------------------------------------------------
		//! ピッチ更新
		//----------------------------------------------------
		public void _UpdatePitch()
		{
			if( m_AudioSource != null )
			{
				m_AudioSource.pitch = m_Pitch * SEManager.GetInstance().GetAllPitchRate();
			}
		}
		//----------------------------------------------------
		//! 破棄
		//----------------------------------------------------
		public void _DestroyAudioSource()
		{
			if( m_AudioSource != null )
			{
				// Destroys the whole GameObject made in _CreateAudioSource, not just the
				// component.
				GameObject.Destroy( m_AudioSource.gameObject );
				m_AudioSource = null;
			}
		}
		//----------------------------------------------------
		//! 比較
		//----------------------------------------------------
		public bool _CheckAudioSource( AudioSource source )
		{
			if( m_AudioSource == null )
			{
				return false;
			}
			return m_AudioSource == source;
		}
		
		private		AudioSource		m_AudioSource;		//AudioSource
		private		float			m_Volume;			//音量
		private		float			m_Pitch;			//ピッチ
		private		bool			m_IsCreateClip;		//作成したクリップか
	}

	/// <summary>
	/// Clamped to 0 through 1 by SetAllVolumeRate.
	/// </summary>
	private		float						m_VolumeRate;		//全てのボリューム
	private		float						m_PitchRate;		//全てのピッチ
	private		bool						m_IsMute;			//ミュート
	/// <summary>
	/// Every tracked wrapper. Global volume, pitch and mute changes are applied to each.
	/// </summary>
	private		List< SEData >				m_SEDataList;		//SEDataリスト
	/// <summary>
	/// The created sounds that Update destroys once they stop playing.
	/// </summary>
	private		List< SEData >				m_StopDestroyList;	//停止して破棄
}
