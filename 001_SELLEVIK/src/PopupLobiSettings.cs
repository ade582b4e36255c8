/*
 * Edits screen-recording and microphone settings on local copies shown as two checkmarks. The
 * copies are written back to RecWrapper only when the popup hides, so closing is what saves them.
 * The mic toggle goes through an asynchronous permission check before it takes effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupLobiSettings : UIWindow
{
	[SerializeField]
	private GameObject m_videoCheckObject = null;
	[SerializeField]
	private GameObject m_micCheckObject = null;
	
	private bool	m_isLobiRec = false;
	private bool	m_isLobiMic = false;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		m_isLobiRec = RecWrapper.Instance.IsLobiRec;
		m_isLobiMic = RecWrapper.Instance.IsLobiMic;

		m_videoCheckObject.SetActive (m_isLobiRec);
		m_micCheckObject.SetActive (m_isLobiMic);
	}

	public void OnVideoCheck()
	{
		// ビデオをOFFにしたらマイクもOFFにする
		m_isLobiRec = m_isLobiRec ? false : true;
		m_videoCheckObject.SetActive( m_isLobiRec );

        // The mic is cleared only when video goes off; turning video on leaves the mic as it is.
        if(!m_isLobiRec)
        {
            m_isLobiMic = m_isLobiRec;
			m_micCheckObject.SetActive ( m_isLobiMic );
        }
    }
	
	public void OnMicCheck()
	{
		// マイクチェックしたら強制的にビデオもON
		m_isLobiMic = m_isLobiMic ? false : true;
        // The permission reply is sent to this object's name; until it arrives, the mic flag is
        // true but its checkmark is unchanged.
        if(m_isLobiMic)
        {
            NpDeviceInfoController.CheckMicrophonePermission(base.name, "CbMicPermission");
        }
        else
        {
            m_micCheckObject.SetActive(false);
        }
	}
    public void CbMicPermission(string res)
    {
        // Only the exact string "true" counts as granted; anything else turns the mic back off.
        if (res != null && res.Equals("true"))
        {
            m_micCheckObject.SetActive(true);
            m_isLobiRec = true;
            m_videoCheckObject.SetActive(m_isLobiRec);
        }
        else
        {
            m_isLobiMic = false;
            m_micCheckObject.SetActive(m_isLobiMic);
        }
	}

	public override void Hide()
	{
        RecWrapper.Instance.SetUseLobiRec( m_isLobiRec );
        RecWrapper.Instance.SetUseLobiMic( m_isLobiMic );
        // MicEnable follows the mic flag saved just above.
        RecWrapper.Instance.MicEnable = RecWrapper.Instance.IsLobiMic;
        base.Hide();
	}
}
