/*
 * Shows one seasonal list entry as either an event period (start and end times) or a row of
 * monster icons, picked by the "LayoutType" value in the widget's data. The Layout property builds
 * one layout object from LayoutFactoryDic on first read and caches it. Initialize, PlayLevelUp and
 * the four tap handlers forward to that object and do nothing when it is null. In the monster
 * layout, each filled slot gets an owned or not-owned icon object. Owned icons play a particle
 * effect, a sound and tweened level and soul counters, and the layout's callback runs once every
 * icon has reported back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ListPartSeasonalList : UICommonWidget
{
	/// <summary>
	/// Per-layout strategy that receives the widget's setup, level-up playback and slot taps.
	/// </summary>
	private interface ISeasonalLayout
	{
		void Setup(bool isLevelUp);
		void PlayLevelUp(System.Action callback);
		void OnTap(int index);
	}

	public enum LayoutType
	{
		// 開催期間
		Term = 0,
		// モンスター
		Monster = 1,
	}

	[SerializeField]
	private GameObject TermParent;
	[SerializeField]
	private UILabel StartLabel;
	[SerializeField]
	private UILabel EndLabel;
	[SerializeField]
	private UILabel FirstLabel;

	[SerializeField]
	private GameObject MonsterParent;
	[SerializeField]
	private List<GameObject> MonsterIconList;
	[SerializeField]
	private List<ParticleSystem> LevelUpEffectList;

	/// <summary>
	/// Stays null until Layout is first read, and stays null if the data names a type with no
	/// factory.
	/// </summary>
	private ISeasonalLayout _Layout;

	/// <summary>
	/// The type is read from "LayoutType" (default Term) only when the cache is empty, so later
	/// data changes do not swap an existing layout.
	/// </summary>
	private ISeasonalLayout Layout
	{
		get
		{
			if (_Layout == null)
			{
				LayoutType type = GetData<LayoutType>("LayoutType", LayoutType.Term);
				if (LayoutFactoryDic.ContainsKey(type))
				{
					_Layout = LayoutFactoryDic[type](this);
				}
			}
			return _Layout;
		}
	}

	/// <summary>
	/// Passed to Setup so owned icons can show the evolved monster instead of the current one.
	/// </summary>
	private bool IsLevelUp
	{
		get { return GetData<bool>("IsLevelUp", false); }
	}

	// Layoutのを作成する辞書
	private Dictionary<LayoutType, System.Func<ListPartSeasonalList, ISeasonalLayout>> LayoutFactoryDic =
		new Dictionary<LayoutType, System.Func<ListPartSeasonalList, ISeasonalLayout>>()
		{
			{ LayoutType.Term, 
				(part) => { return new TermLayout(part); }
			},

			{ LayoutType.Monster, 
				(part) => { return new MonsterLayout(part); }
			},
		};

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		// Layout is first read after this call, so its type comes from the data present at that
		// point.
		base.Initialize(data, cb);
		if (Layout == null)
		{
			return;
		}
		Layout.Setup(IsLevelUp);
	}

	/// <summary>
	/// 進化演出再生
	/// </summary>
	public void PlayLevelUp(System.Action callback)
	{
		// With no layout, the callback is never invoked.
		if (Layout == null)
		{
			return;
		}
		Layout.PlayLevelUp(callback);
	}

	//---------------------------------------------
	// TAP
	//---------------------------------------------

	// モンスターアイコンタップ
	public void OnTapMonsterIcon1()
	{
		if (Layout == null)
		{
			return;
		}
		Layout.OnTap(0);
	}

	// モンスターアイコンタップ
	public void OnTapMonsterIcon2()
	{
		if (Layout == null)
		{
			return;
		}
		Layout.OnTap(1);
	}

	// モンスターアイコンタップ
	public void OnTapMonsterIcon3()
	{
		if (Layout == null)
		{
			return;
		}
		Layout.OnTap(2);
	}

	// モンスターアイコンタップ
	public void OnTapMonsterIcon4()
	{
		if (Layout == null)
		{
			return;
		}
		Layout.OnTap(3);
	}

	// 開催期間のみのLayout
	private class TermLayout : AbstractSeasonalLayout
	{
		bool IsFirst
		{
			get { return GetData<bool>("IsFirst", false); }
		}

		SeasonalTerm Term
		{
			get { return GetData<SeasonalTerm>("SeasonalTerm"); }
		}

		public TermLayout(ListPartSeasonalList part) : base(part) { }

		/// <summary>
		/// レイアウト毎のセットアップ
		/// </summary>
		protected override void SetupLayout(bool isLevelUp)
		{
			// Setup has already hidden both parents; only the period parent is turned back on
			// here, and the first-time label follows "IsFirst".
			UIUtil.SetActive(m_Part.TermParent, true);
			UIUtil.SetActive(m_Part.FirstLabel, IsFirst);
			UIUtil.SetText(m_Part.StartLabel, Term.GetStartTimeString("MM/dd HH:mm"));
			UIUtil.SetText(m_Part.EndLabel, Term.GetEndTimeString("MM/dd HH:mm"));
		}

		public override void PlayLevelUp(System.Action callback)
		{
			// No animation for this layout; the callback runs at once so a caller waiting on
			// level-up still proceeds.
			if (callback != null)
			{
				callback();
			}
		}
	}

	// モンスターLayout
	private class MonsterLayout : AbstractSeasonalLayout
	{
		/// <summary>
		/// Holds icon objects, not the widget's slot GameObjects of the same name; slots with a
		/// null entry add nothing, so indexes here can differ from slot indexes.
		/// </summary>
		private List<IMonsterIcon> MonsterIconList = new List<IMonsterIcon>();
		/// <summary>
		/// Maps slot index to its icon so taps reach the right monster even when earlier slots were
		/// skipped.
		/// </summary>
		private Dictionary<int, IMonsterIcon> SlotIconDic = new Dictionary<int, IMonsterIcon>();

		private List<SeasonalMonsterCategory> MonsterList
		{
			get { return GetData<List<SeasonalMonsterCategory>>("MonsterList"); }
		}

		public MonsterLayout(ListPartSeasonalList part) : base(part) { }

		/// <summary>
		/// レイアウト毎のセットアップ
		/// </summary>
		protected override void SetupLayout(bool isLevelUp)
		{
			// Without a list both parents stay hidden.
			if (MonsterList == null)
			{
				return;
			}
			UIUtil.SetActive(m_Part.MonsterParent, true);

			// Example: four slots and two entries turn slots 0 and 1 on and hide 2 and 3. A slot
			// with a null entry is still shown, but it gets no icon.
			for (int i = 0; i < m_Part.MonsterIconList.Count; i++)
			{
				if (i < MonsterList.Count)
				{
					UIUtil.SetActive(m_Part.MonsterIconList[i], true);
					SetupMonsterIcon(i);
				}
				else
				{
					UIUtil.SetActive(m_Part.MonsterIconList[i], false);
				}
			}

			// Icons are set up only after every slot has been shown or hidden.
			foreach (IMonsterIcon item in MonsterIconList)
			{
				item.Setup(isLevelUp);
			}
		}

		/// <summary>
		/// Chooses the owned or not-owned icon by whether the user has any monster in the category.
		/// Owned icons take LevelUpEffectList[i], so that list needs an entry for every filled
		/// slot.
		/// </summary>
		private void SetupMonsterIcon(int i)
		{
			// シーズナルモンスターが無い場合は何もしない
			if (MonsterList[i] == null)
			{
				return;
			}

			// カテゴリIDからユーザーデータがあるかを見る
			userMonsterData userMonster = masterDataManager.Instance.userMonster.getMonsterByCategory(MonsterList[i].MonsterCategoryId);
			if (userMonster != null)
			{
				// 持っている
				MonsterIconList.Add(new HasMonsterIcon(m_Part, m_Part.MonsterIconList[i], m_Part.LevelUpEffectList[i], userMonster));
			}
			else
			{
				// 持っていない
				MonsterIconList.Add(new NotHasMonsterIcon(m_Part.MonsterIconList[i], MonsterList[i].MonsterCategoryId));
			}
			// The icon just added is the last element, and it is recorded under its slot.
			SlotIconDic[i] = MonsterIconList[MonsterIconList.Count - 1];
		}

		public override void PlayLevelUp(System.Action callback)
		{
			// Shared counter captured by every icon callback. Example: with three icons, the outer
			// callback runs only after the third one reports.
			int count = 0;
			foreach (IMonsterIcon item in MonsterIconList)
			{
				item.PlayLevelUp(() =>
				{
					count++;
					if (count == MonsterIconList.Count)
					{
						if (callback != null)
						{
							callback();
						}
					}
				});
			}
		}

		public override void OnTap(int index)
		{
			// Indexes are icon slot indexes. A slot whose MonsterList entry is null has no icon.
			IMonsterIcon icon;
			// Unknown or empty slots are ignored.
			if (!SlotIconDic.TryGetValue(index, out icon))
			{
				return;
			}

			icon.OnTap();
		}
	}

	// シーズナルモンスターのインターフェース
	private interface IMonsterIcon
	{
		void Setup(bool isLevelUp);
		void PlayLevelUp(System.Action callback);
		void OnTap();
	}

	// LayoutのAbstract
	private abstract class AbstractSeasonalLayout : ISeasonalLayout
	{
		/// <summary>
		/// Owning widget, used for its serialized fields and data.
		/// </summary>
		protected ListPartSeasonalList m_Part;

		public AbstractSeasonalLayout(ListPartSeasonalList part)
		{
			m_Part = part;
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(bool isLevelUp)
		{
			// Both parents are hidden first so that only the parent the subclass enables ends up
			// visible.
			UIUtil.SetActive(m_Part.TermParent, false);
			UIUtil.SetActive(m_Part.MonsterParent, false);
			SetupLayout(isLevelUp);
		}

		/// <summary>
		/// レイアウト毎のセットアップ
		/// </summary>
		protected abstract void SetupLayout(bool isLevelUp);

		/// <summary>
		/// Reads from the owning widget's m_data and returns defValue when the key is absent.
		/// </summary>
		protected T GetData<T>(string key, T defValue = default(T))
		{
			return UIUtil.GetData<T>(m_Part.m_data, key, defValue);
		}

		/// <summary>
		/// 進化演出再生
		/// </summary>
		public abstract void PlayLevelUp(System.Action callback);

		/// <summary>
		/// Default is a no-op, which TermLayout keeps.
		/// </summary>
		public virtual void OnTap(int index) { }
	}

	// 持っているモンスターを表示
	private class HasMonsterIcon : IMonsterIcon
	{
		ListPartSeasonalList m_Part;
		GameObject Parent;
		ParticleSystem Effect;
		userMonsterData MonsterData;
		MonsterIconLight Icon;
		/// <summary>
		/// Cache for SeasonalMonsterData.
		/// </summary>
		userMonsterData _SeasonalMonsterData;

		private monsterMasterData MonsterMaster
		{
			get { return MonsterData != null ? MonsterData.MonsterMaster : null; }
		}

		private int MonsterCategoryId
		{
			get { return MonsterMaster != null ? MonsterMaster.MonsterCategoryId : 0; }
		}

		private int Level
		{
			get { return MonsterData != null ? MonsterData.Level : 0; }
		}

		private int Soul
		{
			get { return MonsterData != null ? MonsterData.Souls : 0; }
		}

		/// <summary>
		/// True when the monster's first secret ability is unlocked; false when data or master is
		/// missing.
		/// </summary>
		private bool Unlock
		{
			get
			{
				if (MonsterData == null || MonsterMaster == null)
				{
					return false;
				}

				return MonsterManager.IsAbilityUnlocked(MonsterData, MonsterMaster.SecretAbilityId1);
			}
		}

		private bool ExUnlock
		{
			get { return MonsterData != null ? MonsterData.ExUnlock : false; }
		}

		// 進化先のモンスター
		private userMonsterData SeasonalMonsterData
		{
			// Read from MonsterData once and cached; returns null when MonsterData is null.
			get
			{
				if (MonsterData == null)
				{
					return null;
				}
				if (_SeasonalMonsterData == null)
				{
					_SeasonalMonsterData = MonsterData.SeasonalMonsterData;
				}
				return _SeasonalMonsterData;
			}
		}

		public HasMonsterIcon(
			ListPartSeasonalList part,
			GameObject parent,
			ParticleSystem effect,
			userMonsterData monsterData)
		{
			m_Part = part;
			Parent = parent;
			Effect = effect;
			MonsterData = monsterData;
		}


		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(bool isLevelUp)
		{
			if (MonsterData == null)
			{
				return;
			}

			// モンスターのアイコン表示
			Icon = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, Parent.transform, true);
			if (Icon == null)
			{
				return;
			}

			// モンスターのアイコンは進化前に見せる
			Icon.SetMonster(isLevelUp ? SeasonalMonsterData.MonsterId : MonsterData.MonsterId, true, isLevelUp ? true : Unlock, ExUnlock);
			// Level and soul still come from the current monster, since LevelUpAnimation later
			// tweens them up to the evolved limits.
			Icon.SetMonsterLv(Level, true);
			Icon.SetMonsterSoul(Soul, true);

			// Lvが最大なら色を変える
			if (Level == MonsterMaster.MaxLevel)
			{
				// Yellow marks a value already at its maximum.
				Icon.ChangeLvTextColor(new Color(1f, 1f, 0f), true, true);
			}

			// コアが最大なら色を変える
			if ((Soul) == masterDataManager.Instance.getSoulLimit(MonsterMaster.MonsterId) &&
				Icon.SoulNumLabel != null)
			{
				Icon.SoulNumLabel.color = new Color(1f, 1f, 0f);
			}
		}

		/// <summary>
		/// 進化演出再生
		/// </summary>
		public void PlayLevelUp(System.Action callback)
		{
			// エフェクトを表示
			UIUtil.SetActive(Effect, true);

			// SE再生
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3);

			// エフェクトやSEの目標タイミングに合わせて
			// 少し間までを確保しておく。
			m_Part.StartCoroutine(WaitEffect());

			// モンスターのアニメーション
			m_Part.StartCoroutine(LevelUpAnimation(callback));
		}

		/// <summary>
		/// エフェクトの再生がちょうどいいタイミングになるまで待機
		/// </summary>
		private IEnumerator WaitEffect()
		{
			// エフェクトは1.25秒くらいで消す
			yield return new WaitForSeconds(1.25f);

			// エフェクトを非表示
			UIUtil.SetActive(Effect, false);
		}

		/// <summary>
		/// アニメーション
		/// </summary>
		private IEnumerator LevelUpAnimation(System.Action callback)
		{
			// 少し間を確保しておく
			yield return new WaitForSeconds(0.25f);

			// 時間
			float time = 1.0f;

			// Lvの演出
			iTween.ValueTo(
				Parent,
				iTween.Hash(
					"time", time,
					"from", Level,
					"to", SeasonalMonsterData.MonsterMaster.MaxLevel,
					"onupdate", (System.Action<float>)((float value) =>
				{
					// Example: a tween from 50 to 70 shows truncated whole numbers such as 50, 51,
					// …, 70.
					if (Icon != null &&
						Icon.LvNumLabel != null)
					{
						Icon.LvNumLabel.text = ((int)value).ToString();
					}
				})
				)
			);

			// Lvの黄色ベース
			iTween.ValueTo(
				Parent,
				iTween.Hash(
				"time", time,
				"from", 1.0f,
				"to", 0f,
				"onupdate", ((System.Action<float>)((float value) =>
				{
					if (Icon != null)
					{
						// Blue falls from 1 to 0, so the text fades from white to yellow over the
						// tween.
						Icon.ChangeLvTextColor(new Color(1f, 1f, value), true, true);
					}
				}))));

			// コアの演出
			iTween.ValueTo(
				Parent,
				iTween.Hash(
					"time", time,
					"from", Soul,
					"to", masterDataManager.Instance.getSoulLimit(SeasonalMonsterData.MonsterId),
					"onupdate", (System.Action<float>)((float value) =>
					{
						if (Icon != null &&
							Icon.SoulNumLabel != null)
						{
							Icon.SoulNumLabel.text = ((int)value).ToString();
						}
					})
				)
			);

			// コアの黄色ベース
			iTween.ValueTo(
				Parent,
				iTween.Hash(
				"time", time,
				"from", 1.0f,
				"to", 0f,
				"onupdate", ((System.Action<float>)((float value) =>
				{
					if (Icon != null &&
						Icon.SoulNumLabel != null)
					{
						Icon.SoulNumLabel.color = new Color(1f, 1f, value);
					}
				}))));

			// 演出時間だけ待機する
			yield return new WaitForSeconds(time);

			// 完了間隔だけつけてコールバック
			yield return new WaitForSeconds(0.5f);
			// This is the point where MonsterLayout's counter advances.
			if (callback != null)
			{
				callback();
			}
		}

		public void OnTap()
		{
			// Opens the monster information modal with the owned user monster's data.
			UIManager.ShowModal("ModalMonsterInformation", new Dictionary<string, object>() { { "monster:userMonsterData", MonsterData } }, null, false);
		}
	}

	// 持っていないモンスター用のアイコン
	private class NotHasMonsterIcon : IMonsterIcon
	{
		GameObject Parent;
		int CategoryId;
		monsterMasterData _Master;

		private monsterMasterData Master
		{
			get
			{
				// Takes the first master in the category and caches it once found; while nothing
				// is found, each read queries again.
				if (_Master == null)
				{
					List<monsterMasterData> monsterList = masterDataManager.Instance.getMonsterMasterDataListByMonsterCategoryId(CategoryId);
					if (monsterList != null && monsterList.Count > 0)
					{
						_Master = monsterList[0];
					}
				}
				return _Master;
			}
		}

		public NotHasMonsterIcon(GameObject parent, int categoryId)
		{
			Parent = parent;
			CategoryId = categoryId;
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(bool isLevelUp)
		{
			if (Master == null)
			{
				return;
			}

			// モンスターのアイコン表示
			MonsterIconLight icon = (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, Parent.transform, true);
			icon.SetMonster(Master.MonsterId, true, false, false);
			// Greyed icon marks a monster the user does not own.
			icon.SetGray();

			// タップさせない
			BoxCollider box = Parent.GetComponent<BoxCollider>();
			if (box != null)
			{
				box.enabled = false;
			}
		}

		/// <summary>
		/// 進化演出再生
		/// </summary>
		public void PlayLevelUp(System.Action callback)
		{
			if (callback != null)
			{
				callback();
			}
		}

		public void OnTap()
		{
		}
	}
}
