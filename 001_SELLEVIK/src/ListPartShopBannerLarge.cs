/*
 * Large shop banner entry that, on each data update, shows the banner texture stored for
 * BannerFileName and a localized close-time text built from TicketCloseTime. Missing labels,
 * textures or banners are skipped without error.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListPartShopBannerLarge : ListPartShopCommon 
{
	[SerializeField]
	private UITexture Banner;
	[SerializeField]
	private UILabel CloseTimeLabel;

	public ListPartShopBannerLarge() { }

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
	}

	protected override void OnUpdateData(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.OnUpdateData(data, cb);
		// Runs after base.OnUpdateData, so the banner and close time come from the updated data.
		Setup();
	}

	private void Setup()
	{
		SetupBanner();
		SetupCloseTime();
	}

	/// <summary>
	/// バナーセットアップ
	/// </summary>
	private void SetupBanner()
	{
		// Bannerが設定されていない
		if (Banner == null)
		{
			return;
		}

		// ファイル名を使ってDLして保存しているバナーテクスチャを取得
		Texture texture = AssetManager.GetShopBannerTexture(BannerFileName);
		if (texture == null)
		{
			return;
		}

		// バナーテクスチャを表示
		Banner.mainTexture = texture;

		Debug.Log("Textureセット完了");
	}

	/// <summary>
	/// バナーのクローズ時間をセットアップ
	/// </summary>
	private void SetupCloseTime()
	{
		if (CloseTimeLabel == null)
		{
			return;
		}

		// クローズ時間を表示
		CloseTimeLabel.text = string.Format(UIManager.LocalizeKey("TICKET_CLOSE_TIME", null), TicketCloseTime);
	}
}
