using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The window of an additional world (the underground, its collabo variant): the gate's layers one
/// above another, scrolled with a slider, the stages of the chosen layer as rows, the layer list,
/// the help, and the opening steps the first visit plays (tutorials, the scroll down to the
/// reached layer, the release of a new layer). The world map is hidden while it is open.
/// </summary>
public abstract class ModalAdditionalWorldBase<G, L, S> : UIWindow
	where G : AdditionalWorldGateInfo
	where L : AdditionalWorldLayerInfo
	where S : AdditionalWorldStageInfo
{
	/// <summary>
	/// The steps the window plays as it opens, in the order a subclass lists them.
	/// </summary>
	protected enum OpeningStatus
	{
		Wait,
		FirstSubTuto,
		Help,
		FirstClearSubTuto,
		SecondSubTuto,
		CollaboFirstSubTuto,
		CollaboHelp,
		CollaboSecondSubTuto,
		Scroll,
		Release,
		Finish,
	}

	// Seconds the scroll to the reached layer takes.
	private const float SCROLL_SECONDS = 1.5f;

	[Header("For Additional World")]
	[SerializeField]
	protected UISlider Slider;
	[SerializeField]
	private Transform m_stageListRoot;
	[SerializeField]
	private UILabel m_layerNameLabel;

	/// <summary>
	/// The colours of the background's shader by attribute (built once by the subclass).
	/// </summary>
	protected Dictionary<string, Color> _AttributeColor;
	/// <summary>
	/// The background of the quest confirmation opened from a stage.
	/// </summary>
	protected Texture m_confirmBackground;

	private int m_eventId;
	private int m_layerId;
	private bool m_isButtonPressed;
	private bool m_initialized;
	private float m_lastSliderValue = -1f;
	private List<GameObject> m_stageRows = new List<GameObject>();

	protected abstract AdditionalWorldUtil.EventType EventType { get; }
	protected abstract Dictionary<int, G> GateDic { get; }
	protected abstract Dictionary<int, Dictionary<int, L>> LayerDic { get; }
	protected abstract Dictionary<int, Dictionary<int, List<S>>> StageDic { get; }
	protected abstract string LayerListTitle { get; }
	protected abstract string HelpUrl { get; }
	protected abstract string HelpTitle { get; }
	protected abstract OverlayUndergroundfade.FADETYPE FadeType { get; }
	protected abstract Color FadeColor { get; }
	protected abstract Dictionary<string, Color> AttributeColor { get; }
	protected abstract List<OpeningStatus> StatusList { get; }

	/// <summary>
	/// Sets up what the subclass adds, once the window shows.
	/// </summary>
	protected abstract void AddInit();

	protected abstract void SetupBg();

	/// <summary>
	/// Called as the slider moves.
	/// </summary>
	protected virtual void OnUpdate()
	{
	}

	protected WorldQuestData WorldData
	{
		get { return masterDataManager.Instance.worldQuestData; }
	}

	/// <summary>
	/// The gate of the window's event.
	/// </summary>
	protected G GateInfo
	{
		get
		{
			G gate;
			return GateDic != null && GateDic.TryGetValue(m_eventId, out gate) ? gate : null;
		}
	}

	/// <summary>
	/// The attribute of the gate (its stage's boss's).
	/// </summary>
	protected int AttributeId
	{
		get
		{
			G gate = GateInfo;
			WorldStageMasterData stage = gate != null ? masterDataManager.Instance.getWorldStageMasterData(gate.StageId) : null;
			monsterMasterData boss = stage != null ? masterDataManager.Instance.getMonsterMasterData(stage.bossMonsterID) : null;
			return boss != null ? boss.Attribute : 0;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_eventId = UIUtil.GetData<int>(data, "EventId", 0);
		// Coming back from a battle the stage tells the event and its layer.
		WorldStageMasterData stageData = UIUtil.GetData<WorldStageMasterData>(data, "stageData", null);
		if (stageData != null && StageDic != null)
		{
			foreach (KeyValuePair<int, Dictionary<int, List<S>>> gate in StageDic)
			{
				foreach (KeyValuePair<int, List<S>> layer in gate.Value)
				{
					if (layer.Value.Exists(s => s != null && s.WorldStageId == stageData.WorldStageID))
					{
						m_eventId = gate.Key;
						m_layerId = layer.Key;
					}
				}
			}
		}
		if (m_layerId == 0 && GateInfo != null)
		{
			m_layerId = GateInfo.NowLayerId;
		}
		if (WorldMapDataManager.IsCreated && WorldMapDataManager.Instance.WorldMapObj != null)
		{
			WorldMapDataManager.Instance.WorldMapObj.SetActive(false);
		}
		SetupBg();
		BuildLayer(m_layerId);
		StartCoroutine(PlayOpening());
	}

	void LateUpdate()
	{
		if (!m_initialized)
		{
			m_initialized = true;
			AddInit();
		}
		if (Slider != null && Slider.value != m_lastSliderValue)
		{
			m_lastSliderValue = Slider.value;
			OnUpdate();
		}
	}

	/// <summary>
	/// Shows the stages of a layer as rows.
	/// </summary>
	private void BuildLayer(int layerId)
	{
		m_layerId = layerId;
		foreach (GameObject row in m_stageRows)
		{
			Destroy(row);
		}
		m_stageRows.Clear();
		Dictionary<int, L> layers;
		L layer = null;
		if (LayerDic != null && LayerDic.TryGetValue(m_eventId, out layers))
		{
			layers.TryGetValue(layerId, out layer);
		}
		Dictionary<int, List<S>> stageLayers;
		List<S> stages;
		if (layer == null || StageDic == null || !StageDic.TryGetValue(m_eventId, out stageLayers) || !stageLayers.TryGetValue(layerId, out stages))
		{
			UIUtil.SetText(m_layerNameLabel, string.Empty);
			return;
		}
		UIUtil.SetText(m_layerNameLabel, layer.LayerName);
		string widget = EventType == AdditionalWorldUtil.EventType.Collabo ? "ListPartUndergroundCollabo" : "ListPartUnderground";
		S before = null;
		S now = stages.Find(s => s != null && s.WorldStageId == layer.NowStageId);
		foreach (S stage in stages)
		{
			Dictionary<string, object> param = new Dictionary<string, object>()
			{
				{ "EventId", m_eventId },
				{ "AttributeId", AttributeId },
				{ "GateInfo", GateInfo },
				{ "LayerInfo", layer },
				{ "StageInfo", stage },
				{ "BeforeStageInfo", before },
				{ "NowStageInfo", now },
				{ "attributeColor", AttributeColor },
				{ "confirmBg", m_confirmBackground },
				{ "IsButtonPressed", (Func<bool>)(() => m_isButtonPressed) },
				{ "SetButtonPressed", (Action<bool>)(pressed => m_isButtonPressed = pressed) },
			};
			UIBase row = UIManager.LoadCommonWidget(widget, param, m_stageListRoot != null ? m_stageListRoot : transform);
			m_stageRows.Add(row.gameObject);
			before = stage;
		}
	}

	/// <summary>
	/// The slider's place of a layer (the first layer at the top).
	/// </summary>
	private float GetLayerPosition(int layerId)
	{
		Dictionary<int, L> layers;
		if (LayerDic == null || !LayerDic.TryGetValue(m_eventId, out layers) || layers.Count <= 1)
		{
			return 0f;
		}
		List<int> ids = new List<int>(layers.Keys);
		ids.Sort();
		return Mathf.Clamp01((float)ids.IndexOf(layerId) / (ids.Count - 1));
	}

	/// <summary>
	/// Plays the subclass's opening steps; the tutorial and help steps play on the first visit only.
	/// </summary>
	private IEnumerator PlayOpening()
	{
		foreach (OpeningStatus status in StatusList)
		{
			switch (status)
			{
			case OpeningStatus.Wait:
				yield return null;
				break;
			case OpeningStatus.FirstSubTuto:
			case OpeningStatus.CollaboFirstSubTuto:
			case OpeningStatus.SecondSubTuto:
			case OpeningStatus.CollaboSecondSubTuto:
			case OpeningStatus.FirstClearSubTuto:
				if (FirstTime(status) && (status != OpeningStatus.FirstClearSubTuto || GateInfo == null || !GateInfo.IsCleared))
				{
					yield return ShowAndWait("PopupSlideHelp", new Dictionary<string, object>() { { "ParamList", SubTutoParam(status) } });
				}
				break;
			case OpeningStatus.Help:
			case OpeningStatus.CollaboHelp:
				if (FirstTime(status))
				{
					yield return ShowAndWait("ModalWebType2", new Dictionary<string, object>() { { "url", HelpUrl }, { "title", HelpTitle } });
				}
				break;
			case OpeningStatus.Scroll:
				yield return ScrollTo(GetLayerPosition(m_layerId));
				break;
			case OpeningStatus.Release:
				foreach (GameObject row in m_stageRows)
				{
					row.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
				}
				break;
			case OpeningStatus.Finish:
				break;
			}
		}
	}

	private bool FirstTime(OpeningStatus status)
	{
		string key = "ADDITIONAL_WORLD_" + EventType + "_" + status;
		if (ElestPrefs.GetInt(key) != 0)
		{
			return false;
		}
		ElestPrefs.SetInt(key, 1);
		ElestPrefs.Save();
		return true;
	}

	private List<Dictionary<string, object>> SubTutoParam(OpeningStatus status)
	{
		string key = "UNDERGROUND_SUB_TUTORIAL_" + status.ToString().ToUpper();
		return new List<Dictionary<string, object>>()
		{
			new Dictionary<string, object>()
			{
				{ "WidgetName", "WidgetTipsSlide" },
				{ "Title", UIManager.LocalizeTitleKey(key) },
				{ "Description", UIManager.LocalizeKey(key) },
				{ "ImageFileName", "Tutorial_" + EventType + "_" + status },
			},
		};
	}

	private IEnumerator ShowAndWait(string window, Dictionary<string, object> data)
	{
		bool closed = false;
		UIManager.ShowModal(window, data, x => closed = true);
		while (!closed)
		{
			yield return null;
		}
	}

	private IEnumerator ScrollTo(float target)
	{
		if (Slider == null)
		{
			yield break;
		}
		float from = Slider.value;
		float start = Time.time;
		while (Time.time - start < SCROLL_SECONDS)
		{
			Slider.value = Mathf.SmoothStep(from, target, (Time.time - start) / SCROLL_SECONDS);
			yield return null;
		}
		Slider.value = target;
	}

	/// <summary>
	/// Opens the layer list; the layer chosen there is shown.
	/// </summary>
	public void OnTapLayerList()
	{
		if (m_isButtonPressed || LayerDic == null || !LayerDic.ContainsKey(m_eventId))
		{
			return;
		}
		m_isButtonPressed = true;
		Dictionary<int, AdditionalWorldLayerInfo> layers = new Dictionary<int, AdditionalWorldLayerInfo>();
		foreach (KeyValuePair<int, L> pair in LayerDic[m_eventId])
		{
			layers.Add(pair.Key, pair.Value);
		}
		Dictionary<string, object> data = new Dictionary<string, object>()
		{
			{ "Title", LayerListTitle },
			{ "LayerId", m_layerId },
			{ "LayerDic", layers },
			{ "SetLayerId", (Action<int>)(id => { BuildLayer(id); StartCoroutine(ScrollTo(GetLayerPosition(id))); }) },
		};
		UIManager.ShowModal("PopupUndergroundList", data, x => m_isButtonPressed = false);
	}

	public void OnTapHelp()
	{
		if (m_isButtonPressed)
		{
			return;
		}
		m_isButtonPressed = true;
		UIManager.ShowModal("ModalWebType2", new Dictionary<string, object>() { { "url", HelpUrl }, { "title", HelpTitle } }, x => m_isButtonPressed = false);
	}

	/// <summary>
	/// Goes back to the world map behind a fade; the callback runs once the window has closed.
	/// </summary>
	public void OnTapWorldMap(Action<Dictionary<string, object>> callback = null)
	{
		Dictionary<string, object> fade = new Dictionary<string, object>()
		{
			{ "fadeType", FadeType },
			{ "color", FadeColor },
			{ "apexAction", (Action)(() =>
				{
					Hide();
					if (callback != null)
					{
						callback(null);
					}
				}) },
		};
		UIManager.ShowOverlay("OverlayUndergroundfade", fade);
	}

	public override void OnFinal()
	{
		if (WorldMapDataManager.IsCreated && WorldMapDataManager.Instance.WorldMapObj != null)
		{
			WorldMapDataManager.Instance.WorldMapObj.SetActive(true);
		}
		base.OnFinal();
	}
}
