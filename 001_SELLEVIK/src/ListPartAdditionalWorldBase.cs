/*
 * Abstract list row for one stage of an additional world, generic over its gate, layer and stage
 * info types. The sealed Initialize calls the base first, then Setup, then the AddInit hook. Setup
 * fills the stage name, tap button, status badges, boss panel and drop icons. Every info value is
 * read from m_data through a property on each access, with nothing cached. Both tap handlers share
 * a pressed flag through callbacks in m_data, so at most one modal opens while that flag is set.
 * Subclasses supply the names, the boss texture and the event type, and may override the status
 * predicates.
 */
using System;
using System.Collections.Generic;

/* Custom Using */
using UnityEngine;

public abstract class ListPartAdditionalWorldBase<G, L, S> : UICommonWidget
	where G : AdditionalWorldGateInfo
	where L : AdditionalWorldLayerInfo
	where S : AdditionalWorldStageInfo
{
	/// <summary>
	/// The boss texture is a packed texture split into this many equal slices, so TextureHeight is
	/// 1/4 = 0.25.
	/// </summary>
	protected const int TextureCount = 4;

	#region SerializeField

	[SerializeField]
	[Header("For Common")]
	private UIButton TapButton;

	// 入場ボタン制御
	[SerializeField]
	private GameObject LockObject;

	[SerializeField]
	private UILabel UnlockLabel;

	[SerializeField]
	private GameObject NewObject;

	[SerializeField]
	private GameObject ClearObject;

	[SerializeField]
	private GameObject ChallengeObject;

	[SerializeField]
	private GameObject UnlockEffect;

	[SerializeField]
	private Animation ReleaseAnimation;

	// ボス情報
	[SerializeField]
	private UITexture BossTexture;
	[SerializeField]
	private UILabel StageNameLabel;
	[SerializeField]
	private UILabel BossNameLabel;
	[SerializeField]
	private UISprite BossAttributeIcon;
	[SerializeField]
	private UITexture BossTribeIcon;
	[SerializeField]
	private UILabel BossNowHpLabel;
	[SerializeField]
	private UIProgressBar BossNowHpBar;

	// ドロップ情報
	[SerializeField]
	private List<GameObject> DropPointList;
	[SerializeField]
	private GameObject MoreDropButton;

	#endregion SerializeField

	protected abstract string StageName { get; }

	protected abstract string BeforeStageName { get; }

	#region プロパティ
	protected int EventId
	{
		get
		{
			// Read from m_data on every access.
			return UIUtil.GetData<int>(m_data, "EventId");
		}
	}

	protected int AttributeId
	{
		get
		{
			return UIUtil.GetData<int>(m_data, "AttributeId");
		}
	}

	protected G GateInfo
	{
		get
		{
			return UIUtil.GetData<G>(m_data, "GateInfo");
		}
	}

	protected L LayerInfo
	{
		get
		{
			return UIUtil.GetData<L>(m_data, "LayerInfo");
		}
	}

	protected S StageInfo
	{
		get
		{
			return UIUtil.GetData<S>(m_data, "StageInfo");
		}
	}

	protected S BeforeStageInfo
	{
		get
		{
			return UIUtil.GetData<S>(m_data, "BeforeStageInfo");
		}
	}

	protected S NowStageInfo
	{
		get
		{
			return UIUtil.GetData<S>(m_data, "NowStageInfo");
		}
	}

	/// <summary>
	/// Without an IsButtonPressed callback the getter returns false. Without a SetButtonPressed
	/// callback the setter does nothing, so taps are then never blocked.
	/// </summary>
	protected bool IsButtonPressed
	{
		get
		{
			var callback = UIUtil.GetData<Func<bool>>(m_data, "IsButtonPressed", null);
			if (callback == null)
			{
				return false;
			}
			return callback();
		}
		set
		{
			var callback = UIUtil.GetData<Action<bool>>(m_data, "SetButtonPressed", null);
			if (callback == null)
			{
				return;
			}
			callback(value);
		}
	}

	#region ボス
	private int BossMaxHp
	{
		get
		{
			return StageInfo.BossMaxHp;
		}
	}

	private int BossNowHp
	{
		get
		{
			// The layer's current HP applies only to the stage the layer is on now. For example,
			// with NowStageId 5, this stage 5 and NowHp 300, the result is 300. Another stage, or
			// a NowHp of -1, gives BossMaxHp.
			if (LayerInfo.NowStageId != StageInfo.WorldStageId)
			{
				return StageInfo.BossMaxHp;
			}

			if (LayerInfo.NowHp < 0)
			{
				return StageInfo.BossMaxHp;
			}

			return LayerInfo.NowHp;
		}
	}

	private float BossHpPercent
	{
		get
		{
			// Float division clamped to 0..1; for example, 300 of 1200 gives 0.25 for the HP bar.
			return Mathf.Clamp01((float)BossNowHp / (float)BossMaxHp);
		}
	}
	#endregion ボス

	#region テクスチャ
	protected abstract string BossTextureName { get; }

	protected abstract int BossTextureIndex { get; }

	private float TextureTop
	{
		get
		{
			// Measured from the top of the packed texture: index 1 gives 1 - 0.25 * 2 = 0.5.
			return 1.0f - (TextureHeight * (BossTextureIndex + 1));
		}
	}

	protected float TextureHeight
	{
		get
		{
			return 1.0f / TextureCount;
		}
	}
	#endregion テクスチャ
	#endregion プロパティ

	protected abstract AdditionalWorldUtil.EventType EventType { get; }

	/// <summary>
	/// base.Initialize must run first because every property read by Setup comes from m_data;
	/// subclasses extend through AddInit, since this override is sealed.
	/// </summary>
	public sealed override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		Setup();

		AddInit();
	}

	#region セットアップ系
	#region 共通
	private void Setup()
	{
		// ステージ名
		UIUtil.SetText(StageNameLabel, LayerInfo.IsUseStageName ? StageInfo.StageName : StageName);
		SetupTapButton();
		SetupStatus();
		SetupBoss();
		SetupDrop();
	}

	private void SetupTapButton()
	{
		if (TapButton == null)
		{
			return;
		}

		// The button is enabled only when IsOpen holds for this row.
		TapButton.isEnabled = IsOpen;
	}

	private void SetupStatus()
	{
		// 解放済み とは 解放条件がないステージか
		// 突破 or 一度クリアした事があるステージ
		UIUtil.SetActive(LockObject, IsLock || IsRelease);

		// 解放済みの前ステージがある時だけセット
		string beforeStageName = string.Empty;
		// With no BeforeStageInfo, the lock message is formatted with an empty stage name.
		if (BeforeStageInfo != null)
		{
			beforeStageName = LayerInfo.IsUseStageName ? BeforeStageInfo.StageName : BeforeStageName;
		}

		// beforeStageName fills the localized message's format placeholder.
		UIUtil.SetText(UnlockLabel, string.Format(UIManager.LocalizeKey("UNDERGROUND_LOCK_MESSAGE"), beforeStageName));

		// Badge priority is challenge, then cleared, then new; at most one of the three objects is
		// active.
		if (IsChallenge)
		{
			// 挑戦中表示
			UIUtil.SetActive(ChallengeObject, true);
			// 通常クリア表示
			UIUtil.SetActive(ClearObject, false);
			// NEW表示
			UIUtil.SetActive(NewObject, false);
		}
		else if (IsCleared)
		{
			// 挑戦中表示
			UIUtil.SetActive(ChallengeObject, false);
			// 通常クリア表示
			UIUtil.SetActive(ClearObject, true);
			// NEW表示
			UIUtil.SetActive(NewObject, false);
		}
		else if (IsNew)
		{
			// 挑戦中表示
			UIUtil.SetActive(ChallengeObject, false);
			// 通常クリア表示
			UIUtil.SetActive(ClearObject, false);
			// NEW表示
			UIUtil.SetActive(NewObject, true);
		}
		else
		{
			// 挑戦中表示
			UIUtil.SetActive(ChallengeObject, false);
			// 通常クリア表示
			UIUtil.SetActive(ClearObject, false);
			// NEW表示
			UIUtil.SetActive(NewObject, false);
		}

		// 解放エフェクト非表示
		UIUtil.SetActive(UnlockEffect, false);
	}
	#endregion 共通

	#region ボス
	private void SetupBoss()
	{
		// シークレットステージ
		if (StageInfo.IsBranch)
		{
			// 属性表示非表示
			UIUtil.SetActive(BossAttributeIcon, false);
			// 種族表示非表示
			UIUtil.SetActive(BossTribeIcon, false);
			// 名前に「？？？」とセット
			UIUtil.SetActive(BossNameLabel, true);

			// Branch stages hide the attribute and tribe icons, show the secret text for both name
			// and HP, and fill the bar to 1.
			UIUtil.SetText(BossNameLabel, UIManager.LocalizeKey("UNDERGROUND_HP_SECRET"));
			// 体力に「？？？」とセット
			UIUtil.SetActive(BossNowHpLabel, true);

			UIUtil.SetText(BossNowHpLabel, UIManager.LocalizeKey("UNDERGROUND_HP_SECRET"));
			// ゲージに100%とセット
			if (BossNowHpBar != null)
			{
				BossNowHpBar.value = 1.0f;
			}
			UIUtil.SetPackingTexture(BossTexture, AssetManager.Underground, BossTextureName,
											BossTextureIndex, null, TextureCount);
		}
		else
		{
			// 属性表示
			UIUtil.SetActive(BossAttributeIcon, true);
			MonsterManager.SetAttributeSprite(StageInfo.BossAttribute, BossAttributeIcon, StageInfo.BossAttributeSub);
			// 種族表示
			UIUtil.SetActive(BossTribeIcon, true);
			MonsterManager.SetTribeTexture(StageInfo.BossTribe, BossTribeIcon);
			// ボス名をセット
			UIUtil.SetActive(BossNameLabel, true);
			UIUtil.SetText(BossNameLabel, StageInfo.BossMonsterName);
			// 体力に値をセット
			UIUtil.SetActive(BossNowHpLabel, true);
			// A locked stage shows the secret text instead of its HP, yet its bar below still gets
			// BossHpPercent; "n0" formats HP with group separators and no decimals, per the
			// current culture.
			UIUtil.SetText(BossNowHpLabel, IsLock ? UIManager.LocalizeKey("UNDERGROUND_HP_SECRET") : BossNowHp.ToString("n0"));
			// 体力ゲージをセット
			if (BossNowHpBar != null)
			{
				BossNowHpBar.value = BossHpPercent;
			}

			// テクスチャ
			UIUtil.SetPackingTexture(BossTexture, AssetManager.Underground, BossTextureName,
											BossTextureIndex, null, TextureCount);
		}
	}
	#endregion ボス

	#region ドロップ
	private void SetupDrop()
	{
		// Each missing source (stage, drop list or slot list) ends the method without changing the
		// drop display.
		if (StageInfo == null)
		{
			return;
		}

		var dropItems = StageInfo.DropItemList;

		if (dropItems == null)
		{
			return;
		}

		if (DropPointList == null)
		{
			return;
		}

		// 「その他」ボタンは1件以上アイテムが入った
		UIUtil.SetActive(MoreDropButton, dropItems.Count > 0);

		// Bounded by both counts: 5 drops with 3 slots create 3 icons, and the rest are only
		// reachable through the MoreDropButton popup.
		for (int i = 0; i < dropItems.Count && i < DropPointList.Count; i++)
		{
			var data = new Dictionary<string, object>();
			data.Add("DropItem", dropItems[i]);

			DropItemObject DropItemObject = (DropItemObject)UIManager.LoadCommonWidget("DropItemObject", data, DropPointList[i].transform);

			// Each created icon has touch turned off.
			DropItemObject.setTouchenabled(false);
		}
	}
	#endregion ドロップ

	#endregion セットアップ系

	#region 画面遷移系
	public virtual void OnTap()
	{
		// The flag is set before the modal opens and cleared in its close callback, which also
		// restores the next BGM volume to 1.0.
		if (IsButtonPressed)
		{
			return;
		}

		IsButtonPressed = true;

		// The optional entries default to null when they are absent from m_data.
		var data = new Dictionary<string, object>() {
			{ "EventId", EventId },
			{ "addLayerInfo", LayerInfo },
			{ "addStageInfo", StageInfo },
			{ "mapObject", UIUtil.GetData<MapObject>(m_data, "mapObject", null) },
			{ "attributeColor", UIUtil.GetData<Dictionary<string, Color>>(m_data, "attributeColor", null)},
			{ "confirmBg", UIUtil.GetData<Texture>(m_data, "confirmBg", null)}
		};

		UIManager.ShowModal("PopupRebirthQuestConfirm", data, x =>
		{
			IsButtonPressed = false;
			GameSoundManager.Instance.setBgmNextVol(1.0f);
		});
	}

	public void OnTapMoreDrop()
	{
		if (IsButtonPressed)
		{
			return;
		}

		IsButtonPressed = true;

		// The popup gets the full drop list, including entries beyond the row's slots.
		var data = new Dictionary<string, object>() {
			{ "DropItemList", StageInfo.DropItemList },
			{ "stageId", StageInfo.WorldStageId }
		};

		UIManager.ShowModal("PopupQuestDropItemList", data, x =>
		{
			IsButtonPressed = false;
			GameSoundManager.Instance.setBgmNextVol(1.0f);
		});
	}
	#endregion 画面遷移系

	public void PlayAnimation()
	{
		if (ReleaseAnimation == null)
		{
			return;
		}

		// Only rows marked IsRelease play the release animation; UnlockEffect is hidden when it
		// starts.
		if (!IsRelease)
		{
			return;
		}

		ReleaseAnimation.Play();
		UIUtil.SetActive(UnlockEffect, false);
	}

	public bool IsPlayAnimation
	{
		get
		{
			if (ReleaseAnimation == null)
			{
				return false;
			}

			// Checks only the "UndergroundUnLock" clip; it is false when no Animation is assigned.
			return ReleaseAnimation.IsPlaying("UndergroundUnLock");
		}
	}

	public void SE_LOCK_RELEASE()
	{
		// Plays the unlock sound effect and reads no row state.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_NEW_SKILL_UNLOCK);
	}

	#region EventStage or Story条件の差異
	protected virtual bool IsOpen
	{
		get
		{
			// The default status predicates read StageInfo and LayerInfo; subclasses may replace
			// any of them.
			return StageInfo.IsOpen;
		}
	}

	protected virtual bool IsRelease
	{
		get
		{
			return UIUtil.GetData<bool>(m_data, "IsRelease");
		}
	}

	protected virtual bool IsLock
	{
		get
		{
			// A stage is locked when it is neither open nor cleared; SetupStatus also shows
			// LockObject for IsRelease rows.
			return !StageInfo.IsOpen && !StageInfo.IsCleared;
		}
	}

	protected virtual bool IsNew
	{
		get
		{
			return StageInfo.IsOpen && StageInfo.IsNew;
		}
	}

	protected virtual bool IsCleared
	{
		get
		{
			return StageInfo.IsCleared;
		}
	}

	protected virtual bool IsChallenge
	{
		get
		{
			// The row is in challenge when it is the layer's current stage and the layer has a
			// save.
			return (StageInfo.WorldStageId == LayerInfo.NowStageId && LayerInfo.HasSave);
		}
	}
	#endregion EventStage or Story条件の差異

	/// <summary>
	/// Runs after Setup; the default does nothing.
	/// </summary>
	protected virtual void AddInit()
	{
	}
}
