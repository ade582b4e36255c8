using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// DynamicRelativeVerticalListのオブジェクトに入れるウィジェトです
/// 管理用データと、ボタンタップの挙動を引き受けます
/// </summary>
public class WidgetCommunity : DRVColumn
{
	/// <summary>
	/// バナーを表示するテクスチャ
	/// </summary>
	[SerializeField]
	private UITexture m_Texture;
	/// <summary>
	/// 表示しているバナーのコミュニティデータ
	/// </summary>
	private CommunityData m_comData;
	
	/// <summary>
	/// 情報ボタンタップ時の処理
	/// </summary>
	public void OnInfo()
	{
	}
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="cb">Cb.</param>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		SetUp ();
	}
	/// <summary>
	/// データのアップデート(DRVで基本呼ばれない
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="cb">Cb.</param>
	override protected void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData (data, cb);
		SetUp ();
	}
	/// <summary>
	/// コミュニティデータからバナーを取得してテクスチャに適応する
	/// </summary>
	private void SetUp()
	{
		// The cast throws when "CommunityData" is missing or of another type.
		m_comData = (CommunityData)m_data["CommunityData"];
		
		Action action = SetBanner;
		// The banner is downloaded to FilePath first, and SetBanner then loads the texture from
		// that same path when the download finishes.
		DownloadManager.Instance.StartDownloadRawImage(m_comData.FilePath, m_comData.BannerUrl, m_comData.FilePath, action:action);
	}
	/// <summary>
	/// テクスチャのセット
	/// </summary>
	private void SetBanner()
	{
		m_Texture.mainTexture = AssetManager.LoadTexture (m_comData.FilePath, 1, 1, TextureFormat.RGBA4444, false, false);
	}
	/// <summary>
	/// ウィジェットをタップした時の処理
	/// </summary>
	public override void OnTap ()
	{
		// The EXTRA_LOBI entry opens the community handler instead of a link; every other entry
		// opens LinkUrl.
		if (m_comData.ExtraType == CommunityData.EXTRA_TYPE.EXTRA_LOBI)
		{
			CommunityBridge.OfficialCommunityHandler();
		}
		else
		{
			NpURLController.OpenUrl (m_comData.LinkUrl);
		}
	}
}
