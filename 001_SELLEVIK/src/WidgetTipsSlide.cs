/*
 * Shows one tutorial or tips slide: it fills a title label, an image and a description from the
 * widget's data dictionary, and picks which buttons to show. It reads every value through getters
 * that look up m_data by key, and Setup runs right after base.Initialize so that those lookups see
 * the dictionary just passed in. Taps go to a custom action if the data has one, or else to a next
 * action. Static builders make, for each SLIDE_TYPE, a list of per-slide dictionaries whose keys
 * match the getters and whose WidgetName is SELFNAME.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WidgetTipsSlide : UICommonWidget
{
	/// <summary>
	/// GetSlideHelpParam maps each value to its own list builder; a value it does not list gets
	/// null.
	/// </summary>
	public enum SLIDE_TYPE
	{
		PARTY_GRP_TUTO = 0,
		ARTIFACT_GACHA_TIPS,
		WEAPON_SUB_TUTO,
		CHAMPIONSHIP_ROOKIE,
		CHAMPIONSHIP_VETERAN,
		GUILD_MAIN_HELP,
		GUILD_FIRST_CREATE,
		GUILD_UNLOCK_CREATE,
		GUILD_FIRST_JOIN,
	}

	public const string SELFNAME = "WidgetTipsSlide";

	/// <summary>
	/// Only the artifact gacha list stores an action under this key, and its presence changes both
	/// the buttons Setup shows and what OnTapButton does.
	/// </summary>
	const string KEY_CUSTUM_ACTION = "CustumAction";

	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UITexture ImageTexture;

	[SerializeField]
	private UILabel DescriptionLabel;

	[SerializeField]
	private GameObject NextButton;

	[SerializeField]
	private GameObject CloseButton;

	[SerializeField]
	private GameObject ConfirmButton;

	private TweenPosition EnterTween;

	private TweenPosition LeaveTween;

	/// <summary>
	/// Each getter looks the key up again on every access, so the builders must use the same key
	/// strings, such as "Title" and "ImageFileName".
	/// </summary>
	private string Title {
		get { return UIUtil.GetData<string>(m_data, "Title"); }
	}

	private string ImageFileName {
		get { return UIUtil.GetData<string>(m_data, "ImageFileName"); }
	}
	private string Description {
		get { return UIUtil.GetData<string>(m_data, "Description"); }
	}

	/// <summary>
	/// The static builders below add neither HasNext nor NextAction, so those entries come from
	/// whoever else fills the dictionary.
	/// </summary>
	private bool HasNext {
		get { return UIUtil.GetData<bool>(m_data, "HasNext"); }
	}

	private Action NextAction {
		get { return UIUtil.GetData<Action>(m_data, "NextAction"); }
	}

	private Action CustumAction {
		get { return UIUtil.GetData<Action>(m_data, KEY_CUSTUM_ACTION); }
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data,cb);
		
		Setup();
	}

	/// <summary>
	/// For example, with HasNext true and no custom action, Next is shown and Close and Confirm are
	/// hidden; with a custom action, only Confirm is shown.
	/// </summary>
	private void Setup()
	{
		UIUtil.SetText(TitleLabel, Title);
		SetTexture(ImageTexture, ImageFileName);
		UIUtil.SetText(DescriptionLabel, Description);

		UIUtil.SetActive(NextButton, HasNext);
		UIUtil.SetActive(CloseButton, !HasNext);
		
		UIUtil.SetActive(ConfirmButton, CustumAction != null);

		// This runs after the HasNext toggles on purpose, so a custom action overrides them and
		// hides both Next and Close.
		if(CustumAction != null) {
			UIUtil.SetActive(NextButton, false);
			UIUtil.SetActive(CloseButton, false);
		}
	}

	/// <summary>
	/// If the widget, the file name or the loaded texture is missing, it returns early and leaves
	/// the current texture unchanged.
	/// </summary>
	public void SetTexture(UITexture uiTexture, string fileName){
		if( uiTexture == null ){
			return;
		}

		if( string.IsNullOrEmpty(fileName) ){
			return;
		}

		DebugEx.LogLime("fileName:"+fileName);
		Texture tex = null;
		tex = AssetManager.Tutorial.GetTexture(fileName);
		if( tex == null ){
			return;
		}

		uiTexture.mainTexture = tex;
		
	}

	/// <summary>
	/// The custom action takes priority and stops the call, so NextAction never runs on a slide
	/// that has one; with neither, the tap does nothing.
	/// </summary>
	public void OnTapButton()
	{
		if(CustumAction != null) {
			CustumAction();
			return;
		}

		if(NextAction == null) return;
		NextAction();
	}

	/// <summary>
	/// Close calls the same NextAction as the main button, so a single callback handles both moving
	/// on and closing.
	/// </summary>
	public void OnTapClose()
	{
		if(NextAction == null) return;
		NextAction();
	}
	
	#region SLIDE HELP PARAM

	/// <summary>
	/// Each call builds new dictionaries and localizes again, because every case reads a property
	/// that creates its list anew.
	/// </summary>
	public static List<Dictionary<string, object>> GetSlideHelpParam(SLIDE_TYPE slideType)
	{
		switch(slideType)
		{
		case SLIDE_TYPE.PARTY_GRP_TUTO:
			return PartyGrpTutoParam;
		case SLIDE_TYPE.ARTIFACT_GACHA_TIPS:
			return AvicaParam;
		case SLIDE_TYPE.WEAPON_SUB_TUTO:
			return WeaponSubTutoParam;
		case SLIDE_TYPE.CHAMPIONSHIP_ROOKIE:
			return RookieTutoParam;
		case SLIDE_TYPE.CHAMPIONSHIP_VETERAN:
			return VeteranTutoParam;
		case SLIDE_TYPE.GUILD_MAIN_HELP:
			return GuildMainHelpTutoParam;
		case SLIDE_TYPE.GUILD_FIRST_CREATE:
			return GuildFirstCreateTutoParam;
		case SLIDE_TYPE.GUILD_UNLOCK_CREATE:
			return GuildUnlockCreateTutoParam;
		case SLIDE_TYPE.GUILD_FIRST_JOIN:
			return GuildFirstJoinTutoParam;
		}

		Debug.LogError("GetSlideHelpParam unknown "+slideType);
		return null;
	}

	/// <summary>
	/// Each slide uses one localization key twice, with LocalizeTitleKey giving the title and
	/// LocalizeKey giving the description.
	/// </summary>
	private static List<Dictionary<string,object>> PartyGrpTutoParam
	{
		get {
			const string ud1 = "TUTORIAL_PARTY_GROUP_1";
			const string ud2 = "TUTORIAL_PARTY_GROUP_2";

			string up1 = UIManager.LocalizeKey(ud1);
			string up2 = UIManager.LocalizeKey(ud2);

			return new List<Dictionary<string,object>>()
			{
				new Dictionary<string, object>
				{
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(ud1)},
					{"Description", up1},
					{"ImageFileName", "Sub_Tutorial_PartyGroupeEdit_001"}
				},
				new Dictionary<string, object>
				{
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(ud2)},
					{"Description", up2},
					{"ImageFileName", "Sub_Tutorial_PartyGroupeEdit_002"}
				},
			};
		}
	}

	/// <summary>
	/// A single slide whose custom action makes Confirm switch to the artifact gacha screen through
	/// ChangeScreen.
	/// </summary>
	private static List<Dictionary<string,object>> AvicaParam
	{
		get {
			const string ud1 = "CHAMPIONSHIP_ARTIFACT_TUTORIAL_02";
			string up1 = UIManager.LocalizeKey(ud1);

			return new List<Dictionary<string,object>>()
			{
				new Dictionary<string, object>
				{
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(ud1)},
					{"Description", up1},
					{"ImageFileName", "ArtifactTutorial02"},
					{KEY_CUSTUM_ACTION, new Action(ChangeScreen)}
				}
			};
		}
	}

	private static List<Dictionary<string,object>> WeaponSubTutoParam
	{
		get {
			var paramList = new List<Dictionary<string,object>>();
			// Slides 1 to 5 give five slides; for example, slide 3 uses text key
			// WEAPON_TUTORIAL_TEXT_03 and image Weapon_Tutorial_03, both padded to two digits.
			for(int slide = 1; slide < 6; ++slide)
			{
				string textKey = UIUtil.Format("WEAPON_TUTORIAL_TEXT_{0:D2}", slide);
				string imageFilename = UIUtil.Format("Weapon_Tutorial_{0:D2}", slide);
				paramList.Add(new Dictionary<string,object>
				              {
					                {"WidgetName", SELFNAME},
					                {"Title", UIManager.LocalizeTitleKey(textKey)},
					                {"Description", UIManager.LocalizeKey(textKey)},
					                {"ImageFileName", imageFilename}
				              });
			}

			return paramList;
		}
	}

	private static List<Dictionary<string,object>> RookieTutoParam
	{
		get {
			var paramList = new List<Dictionary<string,object>>();
			for(int slide = 1; slide < 4; ++slide)
			{
				string textKey = UIUtil.Format("CHAMPIONSHIP_TUTORIAL_ROOKIE_{0:D2}", slide);
				// The image number is padded to three digits and the text number to two, so slide
				// 2 gives CHAMPIONSHIP_TUTORIAL_ROOKIE_02 and Tutorial_Championship_Rookie_002;
				// the loop makes three slides.
				string imageFilename = UIUtil.Format("Tutorial_Championship_Rookie_{0:D3}", slide);
				paramList.Add(new Dictionary<string,object>
				{
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(textKey)},
					{"Description", UIManager.LocalizeKey(textKey)},
					{"ImageFileName", imageFilename}
				});
			}

			return paramList;
		}
	}

	private static List<Dictionary<string,object>> VeteranTutoParam
	{
		get {
			var paramList = new List<Dictionary<string,object>>();
			// Four slides, 1 to 4, with the same two-digit and three-digit padding as the rookie
			// list.
			for(int slide = 1; slide < 5; ++slide)
			{
				string textKey = UIUtil.Format("CHAMPIONSHIP_TUTORIAL_VETERAN_{0:D2}", slide);
				string imageFilename = UIUtil.Format("Tutorial_Championship_Veteran_{0:D3}", slide);
				paramList.Add(new Dictionary<string,object>
				{
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(textKey)},
					{"Description", UIManager.LocalizeKey(textKey)},
					{"ImageFileName", imageFilename}
				});
			}

			return paramList;
		}
	}
	#endregion

	static private List<Dictionary<string,object>> GuildMainHelpTutoParam
	{
		get
		{
			var paramList = new List<Dictionary<string,object>>();

			// Three slides; for example, slide 1 gives key GUILD_TUTO_MAIN_HELP_01 and image
			// Guild_Tuto_Main_Help_001.
			for(int slide=1; slide<4; ++slide)
			{
				string title = UIUtil.Format("GUILD_TUTO_MAIN_HELP_{0:D2}",slide);
				string imageFileName = UIUtil.Format("Guild_Tuto_Main_Help_{0:D3}",slide);
				paramList.Add(new Dictionary<string,object>
				{
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(title)},
					{"Description", UIManager.LocalizeKey(title)},
					{"ImageFileName", imageFileName}
				});
			}

			return paramList;
		}
	}

	static private List<Dictionary<string,object>> GuildFirstCreateTutoParam
	{
		get
		{
			var paramList = new List<Dictionary<string,object>>();

			// A single slide with a fixed key and image, so there is no loop.
			string title = "GUILD_TUTO_FIRST_CREATE";
			string imageFileName = "Guild_Tuto_First_Create_001";
			paramList.Add(new Dictionary<string,object>
			              {
				{"WidgetName", SELFNAME},
				{"Title", UIManager.LocalizeTitleKey(title)},
				{"Description", UIManager.LocalizeKey(title)},
				{"ImageFileName", imageFileName}
			});

			return paramList;
		}
	}

	static private List<Dictionary<string,object>> GuildFirstJoinTutoParam
	{
		get
		{
			var paramList = new List<Dictionary<string,object>>();

			// Two slides: slide 1 uses the first-join image, and slide 2 reuses the third
			// main-help image.
			for(int slide=1; slide<3; ++slide)
			{
				string title = UIUtil.Format("GUILD_TUTO_FIRST_JOIN_{0:D2}",slide);
				string imageFileName = "Guild_Tuto_First_Join_001";
				if(slide == 2)
				{
					imageFileName = "Guild_Tuto_Main_Help_003";
				}

				paramList.Add(new Dictionary<string,object>
				              {
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(title)},
					{"Description", UIManager.LocalizeKey(title)},
					{"ImageFileName", imageFileName}
				});
			}
			return paramList;
		}
	}

	static private List<Dictionary<string,object>> GuildUnlockCreateTutoParam
	{
		get
		{
			var paramList = new List<Dictionary<string,object>>();

			int slide=1;
			for(; slide<4; ++slide)
			{
				string title;
				string imageFileName;

				// Slide 1 is unlock-specific, and slides 2 and 3 reuse the main-help keys and
				// images 02 and 03, so this list ends the same way as the main help list.
				if(slide > 1)
				{
					title = UIUtil.Format("GUILD_TUTO_MAIN_HELP_{0:D2}",slide);
					imageFileName = UIUtil.Format("Guild_Tuto_Main_Help_{0:D3}",slide);
				}else
				{
					title = UIUtil.Format("GUILD_TUTO_UNLOCK_CREATE_{0:D2}",slide);
					imageFileName = UIUtil.Format("Guild_Tuto_Unlock_Create_{0:D3}",slide);
				}

				paramList.Add(new Dictionary<string,object>
				              {
					{"WidgetName", SELFNAME},
					{"Title", UIManager.LocalizeTitleKey(title)},
					{"Description", UIManager.LocalizeKey(title)},
					{"ImageFileName", imageFileName}
				});
			}

			return paramList;
		}
	}

	/// <summary>
	/// This is the custom action that AvicaParam stores under KEY_CUSTUM_ACTION.
	/// </summary>
	static private void ChangeScreen()
	{
		UIManager.ChangeScreen("ScreenArtifactGachaTop");
	}		
}
