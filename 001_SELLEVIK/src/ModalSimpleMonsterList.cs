using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A simple list of monsters in a modal: a title, a line of text, one widget of the given prefab
/// per entry of ParamList, and one button or two (each calling the action it was given), with a
/// hint button. The list is set up from the data given ("SET_DATA": "widgetName", "paramList",
/// then the "setUp" action), or from the reply of an access ("CALL_API": "accessId",
/// "apiParam", then "apiSuccess" or "apiFail").
/// </summary>
public class ModalSimpleMonsterList : UIWindow
{
	public delegate void SimpleListCallBack(ModalSimpleMonsterList modal);

	public enum LIST_TYPE
	{
		SET_DATA,
		CALL_API,
	}

	public enum BUTTON_LAYOUT
	{
		SINGLE,
		DOUBLE,
	}

	public enum BUTTON
	{
		SINGLE,
		DOUBLE_LEFT,
		DOUBLE_RIGHT,
	}

	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_subDescLabel;
	[SerializeField]
	private ScrollViewSystem m_viewSystem;
	[SerializeField]
	private GameObject m_singleButtonRoot;
	[SerializeField]
	private GameObject m_doubleButtonRoot;
	[SerializeField]
	private UIButton[] m_buttons = new UIButton[3];
	[SerializeField]
	private UILabel[] m_buttonLabels = new UILabel[3];

	private SimpleListCallBack m_setUp;
	private SimpleListCallBack m_apiSuccess;
	private SimpleListCallBack m_apiFail;
	private SimpleListCallBack m_singleAction;
	private SimpleListCallBack m_leftAction;
	private SimpleListCallBack m_rightAction;
	private SimpleListCallBack m_hintAction;

	public List<Dictionary<string, object>> ParamList = new List<Dictionary<string, object>>();

	public string TitleStr
	{
		get { return m_titleLabel.text; }
		set { m_titleLabel.text = value; }
	}

	public string SubDesc
	{
		get { return m_subDescLabel.text; }
		set { m_subDescLabel.text = value; }
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_setUp = UIUtil.GetData<SimpleListCallBack>(data, "setUp", null);
		m_apiSuccess = UIUtil.GetData<SimpleListCallBack>(data, "apiSuccess", null);
		m_apiFail = UIUtil.GetData<SimpleListCallBack>(data, "apiFail", null);
		m_singleAction = UIUtil.GetData<SimpleListCallBack>(data, "singleAction", null);
		m_leftAction = UIUtil.GetData<SimpleListCallBack>(data, "leftAction", null);
		m_rightAction = UIUtil.GetData<SimpleListCallBack>(data, "rightAction", null);
		m_hintAction = UIUtil.GetData<SimpleListCallBack>(data, "hintAction", null);

		BUTTON_LAYOUT layout = UIUtil.GetData<BUTTON_LAYOUT>(data, "bLayout", BUTTON_LAYOUT.DOUBLE);
		m_singleButtonRoot.SetActive(layout == BUTTON_LAYOUT.SINGLE);
		m_doubleButtonRoot.SetActive(layout == BUTTON_LAYOUT.DOUBLE);

		ParamList = UIUtil.GetData<List<Dictionary<string, object>>>(data, "paramList", new List<Dictionary<string, object>>());
		m_viewSystem.Init();

		if (UIUtil.GetData<LIST_TYPE>(data, "listType", LIST_TYPE.SET_DATA) == LIST_TYPE.CALL_API)
		{
			APIAccessId.ID accessId = UIUtil.GetData<APIAccessId.ID>(data, "accessId", default(APIAccessId.ID));
			APIAgent.Instance.Access(accessId, this, "OnApiSuccess", "OnApiFail", UIUtil.GetData<APIAccessParameter>(data, "apiParam", null));
			return;
		}

		string widgetName = UIUtil.GetData<string>(data, "widgetName", null);
		if (!string.IsNullOrEmpty(widgetName))
		{
			SetUpScrollSystem(widgetName);
		}
		if (m_setUp != null)
		{
			m_setUp(this);
		}
	}

	/// <summary>
	/// Shows one widget of the prefab for each entry of ParamList.
	/// </summary>
	public void SetUpScrollSystem(string widgetName)
	{
		m_viewSystem.SetData(widgetName, ParamList, null, true);
	}

	/// <summary>
	/// Sets the button's label, whether it shows, whether it is greyed out (and cannot be
	/// pressed), and its sprite.
	/// </summary>
	public void SetUpButton(BUTTON button, string label, bool active, bool gray, string spriteName)
	{
		UIButton b = m_buttons[(int)button];
		b.gameObject.SetActive(active);
		b.isEnabled = !gray;
		b.normalSprite = spriteName;
		m_buttonLabels[(int)button].text = label;
	}

	public void OnApiSuccess()
	{
		if (m_apiSuccess != null)
		{
			m_apiSuccess(this);
		}
	}

	public void OnApiFail()
	{
		if (m_apiFail != null)
		{
			m_apiFail(this);
		}
	}

	public void OnTapSingle()
	{
		Run(m_singleAction);
	}

	public void OnTapLeft()
	{
		Run(m_leftAction);
	}

	public void OnTapRight()
	{
		Run(m_rightAction);
	}

	public void OnTapHint()
	{
		Run(m_hintAction);
	}

	private void Run(SimpleListCallBack action)
	{
		if (action != null)
		{
			action(this);
		}
		else
		{
			Hide();
		}
	}
}
