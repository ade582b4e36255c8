/*
 * Underground screen of the additional-world modal. It gives the base class the underground gate,
 * layer and stage dictionaries, texts, fade settings and opening-status order. AttributeId (1–5)
 * picks the logo sprite, the logo base colour and five shader colours; AttributeColor and
 * LogoBaseColor are worked out on first read and cached. SetupBg sets textures and colours on both
 * background materials, AddInit sets the logo, and OnUpdate moves the background as the slider
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModalUnderground : ModalAdditionalWorldBase<UndergroundGateInfo, UndergroundLayerInfo, UndergroundStageInfo>
{
	#region Define

	/// <summary> 属性IDと「地下」ロゴSpritenameの対応Dic </summary>
	private static readonly Dictionary<int, string> LogoSpriteNameDic = new Dictionary<int, string>()
	{
		{ 1, "underground_logo_text_1" },
		{ 2, "underground_logo_text_2" },
		{ 3, "underground_logo_text_3" },
		{ 4, "underground_logo_text_4" },
		{ 5, "underground_logo_text_5" },
	};

	#endregion // Define

	#region SerializeField

	/// <summary> 本体のWidget </summary>
	[Header("For Underground")]
	[SerializeField]
	protected UIWidget BgBase = null;
	/// <summary> 上方向背景の描画 </summary>
	[SerializeField]
	protected UITexture BgTextureTop = null;
	/// <summary> 下方向背景の描画 </summary>
	[SerializeField]
	protected UITexture BgTextureBottom = null;
	/// <summary> ロゴ </summary>
	[SerializeField]
	private UISprite LogoSprite = null;
	/// <summary> ロゴ土台 </summary>
	[SerializeField]
	private UISprite LogoBaseSprite = null;
	/// <summary> 上方向へスクロールする時の制限位置（Fit To Screen内なら誤差の範囲内に収まる） </summary>
	[SerializeField]
	private GameObject ScreenTop = null;
	/// <summary> 下方向へスクロールする時の制限位置（Fit To Screen内なら誤差の範囲内に収まる） </summary>
	[SerializeField]
	private GameObject ScreenBottom = null;

	/// <summary> 属性毎のロゴ基色 </summary>
	[Header("For Logo")]
	[SerializeField]
	private Color FireLogoColor;
	/// <summary>
	/// Logo base colours, one per attribute; LogoBaseColor picks among them by AttributeId 1–5.
	/// </summary>
	[SerializeField]
	private Color WaterLogoColor;
	[SerializeField]
	private Color WoodLogoColor;
	[SerializeField]
	private Color LightLogoColor;
	[SerializeField]
	private Color DarkLogoColor;
	/// <summary> 属性毎の色（火） </summary>
	[Header("For Fire")]
	[SerializeField]
	private Color MainColor_1;
	[SerializeField]
	private Color Sub1Color_1;
	[SerializeField]
	private Color Sub2Color_1;
	[SerializeField]
	private Color SpecColor_1;
	[SerializeField]
	private Color FogColor_1;
	/// <summary> 属性毎の色（水） </summary>
	[Header("For Water")]
	[SerializeField]
	private Color MainColor_2;
	[SerializeField]
	private Color Sub1Color_2;
	[SerializeField]
	private Color Sub2Color_2;
	[SerializeField]
	private Color SpecColor_2;
	[SerializeField]
	private Color FogColor_2;
	/// <summary> 属性毎の色（木） </summary>
	[Header("For Wood")]
	[SerializeField]
	private Color MainColor_3;
	[SerializeField]
	private Color Sub1Color_3;
	[SerializeField]
	private Color Sub2Color_3;
	[SerializeField]
	private Color SpecColor_3;
	[SerializeField]
	private Color FogColor_3;
	/// <summary> 属性毎の色（光） </summary>
	[Header("For Light")]
	[SerializeField]
	private Color MainColor_4;
	[SerializeField]
	private Color Sub1Color_4;
	[SerializeField]
	private Color Sub2Color_4;
	[SerializeField]
	private Color SpecColor_4;
	[SerializeField]
	private Color FogColor_4;
	/// <summary> 属性毎の色（闇） </summary>
	[Header("For Dark")]
	[SerializeField]
	private Color MainColor_5;
	[SerializeField]
	private Color Sub1Color_5;
	[SerializeField]
	private Color Sub2Color_5;
	[SerializeField]
	private Color SpecColor_5;
	[SerializeField]
	private Color FogColor_5;

	#endregion // SerializeField

	/// <summary> ロゴのSpriteName </summary>
	private string LogoSpriteName
	{
		get
		{
			// An AttributeId outside 1–5 gives an empty sprite name, so SetupLogo then writes "".
			if (LogoSpriteNameDic == null){ return string.Empty; }
			if (!LogoSpriteNameDic.ContainsKey(this.AttributeId)){ return string.Empty; }
			return LogoSpriteNameDic[this.AttributeId];
		}
	}

	/// <summary> Attribute毎のBG色 </summary>
	protected override Dictionary<string, Color> AttributeColor
	{
		get
		{
			// Built once and kept in the inherited _AttributeColor field. An id outside 1–5 leaves
			// it null, and SetupBg then skips the shader colours.
			if (this._AttributeColor == null)
			{
				switch (this.AttributeId)
				{
					case 1:
						// The keys are shader property names. SetupBg sets only those the material
						// actually has.
						this._AttributeColor = new Dictionary<string, Color>()
						{
							{ "_MainColor", this.MainColor_1 },
							{ "_Sub1Color", this.Sub1Color_1 },
							{ "_Sub2Color", this.Sub2Color_1 },
							{ "_SpecColor", this.SpecColor_1 },
							{ "_FogColor", this.FogColor_1 },
						};
						break;

					case 2:
						this._AttributeColor = new Dictionary<string, Color>()
						{
							{ "_MainColor", this.MainColor_2 },
							{ "_Sub1Color", this.Sub1Color_2 },
							{ "_Sub2Color", this.Sub2Color_2 },
							{ "_SpecColor", this.SpecColor_2 },
							{ "_FogColor", this.FogColor_2 },
						};
						break;
						
					case 3:
						this._AttributeColor = new Dictionary<string, Color>()
						{
							{ "_MainColor", this.MainColor_3 },
							{ "_Sub1Color", this.Sub1Color_3 },
							{ "_Sub2Color", this.Sub2Color_3 },
							{ "_SpecColor", this.SpecColor_3 },
							{ "_FogColor", this.FogColor_3 },
						};
						break;
						
					case 4:
						this._AttributeColor = new Dictionary<string, Color>()
						{
							{ "_MainColor", this.MainColor_4 },
							{ "_Sub1Color", this.Sub1Color_4 },
							{ "_Sub2Color", this.Sub2Color_4 },
							{ "_SpecColor", this.SpecColor_4 },
							{ "_FogColor", this.FogColor_4 },
						};
						break;
						
					case 5:
						this._AttributeColor = new Dictionary<string, Color>()
						{
							{ "_MainColor", this.MainColor_5 },
							{ "_Sub1Color", this.Sub1Color_5 },
							{ "_Sub2Color", this.Sub2Color_5 },
							{ "_SpecColor", this.SpecColor_5 },
							{ "_FogColor", this.FogColor_5 },
						};
						break;
				}
			}
			return this._AttributeColor;
		}
	}
	

	/// <summary> ロゴ土台の色 </summary>
    private Color? _LogoBaseColor;
    private Color LogoBaseColor
	{
		get
		{
			// The nullable field tells "not yet chosen" apart from any colour. For ids outside 1–5
			// it stays empty, and white is returned.
			if (!_LogoBaseColor.HasValue)
			{
				switch (this.AttributeId)
				{
					case 1:
						_LogoBaseColor = this.FireLogoColor;
						break;

					case 2:
						_LogoBaseColor = this.WaterLogoColor;
						break;
						
					case 3:
						_LogoBaseColor = this.WoodLogoColor;
						break;
						
					case 4:
						_LogoBaseColor = this.LightLogoColor;
						break;
						
					case 5:
						_LogoBaseColor = this.DarkLogoColor;
						break;
				}
			}
			return _LogoBaseColor.HasValue
				? (Color)_LogoBaseColor
				: Color.white;
		}
	}

	private int BgHeight
	{
		get
		{
			// Without BgBase the height is 0, so BgLimitBottom becomes just ScreenBottom's local
			// y.
			if (this.BgBase == null) { return 0; }
			return this.BgBase.height;
		}
	}
	private float BgLimitTop
	{
		get
		{
			if (this.ScreenTop == null) { return 0f; }
			return this.ScreenTop.transform.localPosition.y;	// アタッチするWidgetのAnchor/Pivotは中央にすること
		}
	}
	private float BgLimitBottom
	{
		get
		{
			if (this.ScreenBottom == null) { return 0f; }
			// The bottom limit adds the background height to ScreenBottom's y, e.g. height 2000
			// with y −600 gives 1400.
			return this.BgHeight + this.ScreenBottom.transform.localPosition.y;	// アタッチするWidgetのAnchor/Pivotは中央にすること
		}
	}

	#region Override variable

	protected override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Underground; } }
	/// <summary>
	/// This and the next two dictionaries return null when WorldData is null rather than throwing.
	/// </summary>
	protected override Dictionary<int, UndergroundGateInfo> GateDic
	{
		get
		{
			if (this.WorldData == null) { return null; }
			return this.WorldData.UndergroundGateDic;
		}
	}
	protected override Dictionary<int, Dictionary<int, UndergroundLayerInfo>> LayerDic
	{
		get
		{
			if (this.WorldData == null) { return null; }
			return this.WorldData.UndergroundLayerDic;
		}
	}
	protected override Dictionary<int, Dictionary<int, List<UndergroundStageInfo>>> StageDic
	{
		get
		{
			if (this.WorldData == null) { return null; }
			return this.WorldData.UndergroundStageDic;
		}
	}
	/// <summary>
	/// Texts, help URL and fade settings that the base class reads for this event type.
	/// </summary>
	protected override string LayerListTitle { get { return UIManager.LocalizeKey("UNDERGROUND_LIST"); } }
	protected override string HelpUrl { get { return APIAgent.Instance.GetUrl(APIAgent.URL.URL_UNDERGROUND_HELP); } }
	protected override string HelpTitle { get { return UIManager.LocalizeKey("UNDERGROUND_HELP_TITLE"); } }
	protected override OverlayUndergroundfade.FADETYPE FadeType { get { return OverlayUndergroundfade.FADETYPE.TOP_BOTTOM_FADE; } }
	protected override Color FadeColor { get { return Color.black; } }
	protected override List<OpeningStatus> StatusList
	{
		get
		{
			// A new list is built on every read, giving the order of the opening steps.
			return new List<OpeningStatus>()
			{
				OpeningStatus.Wait,					// 動作停止
				OpeningStatus.FirstSubTuto,			// チュートリアル：背景を指示してスライダーを動かすように伝える
				OpeningStatus.Help,					// ヘルプ：タップ→ヘルプを立ち上げチュートリアルの終わりを伝える
				OpeningStatus.FirstClearSubTuto,	// （未クリア時のみ）チュートリアル：１つ目の初回フロアクリアを促す
				OpeningStatus.SecondSubTuto,		// （初回フロアクリア時のみ）チュートリアル：２つ目の未開放エリアを開放するように伝える
				OpeningStatus.Scroll,				// 「迷宮の入口」から「未開放ダンジョン解放画面」までスクロール
				OpeningStatus.Release,				// 開放アニメーション（２つ目のエリアとの間）
				OpeningStatus.Finish				// 初期スクロールポジションへ自動で戻る場合は、Finish→Readyと遷移する
			};
		}
	}

	#endregion // Protected override variable
	
	#region Protected override function

	/// <summary> 画面描画後に初めて呼ばれる更新メソッド </summary>
	protected override void AddInit()
	{
		// Both use AttributeId, so the logo sprite and its base colour always match.
		this.SetupLogo();
		this.SetupLogoBase();
	}
	/// <summary> スライダー更新時にLateUpdate内で呼ばれる </summary>
	protected override void OnUpdate()
	{
		this.UpdateBgPosition();
	}

	/// <summary> 上下スクロール用の背景位置調整 </summary>
	private void UpdateBgPosition()
	{
		if(this.Slider == null){ return; }
		// Slider 0 puts the background at BgLimitTop and slider 1 at BgLimitBottom. With top 300
		// and bottom 1400, a value of 0.5 lands near 850.
		float y = UIUtil.Ease(UIUtil.Easing.Linear, this.BgLimitTop, this.BgLimitBottom, this.Slider.value);
		// x and z are reset to 0 each update; only y follows the slider.
		this.BgBase.transform.localPosition = new Vector3(0,y,0);
	}

	/// <summary> 「地下」ロゴの設定 </summary>
	private void SetupLogo()
	{
		if (this.LogoSprite == null){ return; }
		this.LogoSprite.spriteName = this.LogoSpriteName;
	}
	/// <summary> ロゴの土台の設定 </summary>
	private void SetupLogoBase()
	{
		if (this.LogoBaseSprite == null){ return; }
		this.LogoBaseSprite.color = this.LogoBaseColor;
	}

	protected override void SetupBg()
	{
		// 確認画面背景
		this.m_confirmBackground = AssetManager.Underground.GetTexture("Underground_QuestConfirm_Bg");

		// The confirm background is loaded before these early returns, so it is set even when the
		// scrolling textures are missing.
		if (this.BgTextureTop == null || this.BgTextureBottom == null){ return; }
		
		// 背景画像、マスク画像の取得
		Texture map = AssetManager.Underground.GetTexture ("Underground_bg");
		Texture mask = AssetManager.Underground.GetTexture ("Underground_mask");
		// If either texture is missing, both backgrounds stay untouched.
		if (map == null || mask == null){ return; }
		
		// テクスチャの設定
		this.BgTextureTop.mainTexture = map;
		// Top and bottom share the same map and mask; only their materials get colours.
		this.BgTextureTop.subTexture = mask;
		this.BgTextureBottom.mainTexture = map;
		this.BgTextureBottom.subTexture = mask;

		// 属性別シェーダーコンポーネント値の設定
		Material materialTop = this.BgTextureTop.material;
		Material materialBottom = this.BgTextureBottom.material;
		// Colours are applied only when both materials and the attribute colour set exist.
		if (materialTop == null || materialBottom == null){ return; }
		if (this.AttributeColor == null){ return; }
		foreach (var value in this.AttributeColor)
		{
			// Each material gets only the properties its shader declares, so shaders without a
			// colour slot are skipped.
			if (materialTop.HasProperty(value.Key))
			{
				materialTop.SetColor(value.Key, value.Value);
			}
			if (materialBottom.HasProperty(value.Key))
			{
				materialBottom.SetColor(value.Key, value.Value);
			}
		}
	}

	#endregion // Protected override function
}
