// Stands in for the Lobi REC (gameplay recording and sharing) SDK wrapper: a plain stand-in that records nothing.
using System;

public class RecWrapper
{
	private static readonly RecWrapper instance = new RecWrapper();

	public static RecWrapper Instance
	{
		get { return instance; }
	}

	public event Action<string> DismissingPostVideoViewCallbackEvent;

	private bool useLobiRec;
	private bool useLobiMic;

	/// <summary>Recording is not available on this host.</summary>
	public bool IsSupported
	{
		get { return false; }
	}

	public bool IsCapturing
	{
		get { return false; }
	}

	public bool HasMovie
	{
		get { return false; }
	}

	public bool IsLobiRec
	{
		get { return this.useLobiRec; }
	}

	public bool IsLobiMic
	{
		get { return this.useLobiMic; }
	}

	public bool IsReservation { get; set; }

	public bool MicEnable { get; set; }

	public int RecStatus
	{
		get { return 0; }
	}

	public void SetUseLobiRec(bool use)
	{
		this.useLobiRec = use;
	}

	public void SetUseLobiMic(bool use)
	{
		this.useLobiMic = use;
	}

	public void StopRecoding()
	{
	}

	public void PresentLobiPlay()
	{
	}

	public void PresentLobiPlay(string userExId)
	{
	}

	public void PresentLobiPost(string title, string postDescription, long postScore, string postCategory, string postMetaData)
	{
	}
}
