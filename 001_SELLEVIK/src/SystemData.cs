/// <summary>
/// Holds device-side state: a latitude/longitude pair, the location-acquisition state and a
/// shake-detected flag, all behind plain get/set properties. It starts at 0, 0 with _NONE (which is
/// -1) and the flag off.
/// </summary>
public class SystemData {

    public enum _LOCATION_STATE
    {
    	_NONE = -1,
	_CONNECTED,
        _FINISH,
        _GPS_OFF,
		_TIME_OUT_ERR,
    };
    
	private float latitude;				//!< 緯度
	private float longitude;			//!< 経度
	private _LOCATION_STATE locationState;	//!< ロケーション取得状態
	private bool shakeFlg;				//!< 揺らし検知フラグ

	public SystemData ()
	{
	    latitude = 0;
	    longitude = 0;
	    locationState = _LOCATION_STATE._NONE;
	    shakeFlg = false;
	}

	public float Latitude {
	    get { return latitude; }
	    set { latitude = value; }
	}
	
	public float Longitude {
	    get { return longitude; }
	    set { longitude = value; }
	}
	
	public _LOCATION_STATE LocationState {
	    get { return locationState; }
	    set { locationState = value; }
	}

	public bool ShakeFlg {
	    get { return shakeFlg; }
	    set { shakeFlg = value; }
	}

}
