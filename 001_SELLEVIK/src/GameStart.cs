using SELLEVIK.Chopin.Script;
using UnityEngine;

/// <summary>
/// The game's start: the component on the first scene's root object. It makes what that scene
/// held (the UI root with the script engine and the UI manager, the sound manager with the game's
/// sound table, the API agent with its callback checker) and opens the first screen.
/// </summary>
public class GameStart : MonoBehaviour
{
	void Awake()
	{
		gameObject.AddComponent<CpScriptEngine>();
		gameObject.AddComponent<UIManager>();

		SoundManagerInterface.SelectTable(new GameSoundTable());
		GameObject sound = new GameObject("GameSoundManager");
		sound.tag = "SoundManager";
		sound.AddComponent<GameSoundManager>();

		GameObject api = new GameObject("APIAgent");
		api.tag = "APIAgent";
		// As the scene held both: the agent and its callback checker wake once both are there.
		api.SetActive(false);
		api.AddComponent<APIAgent>();
		api.AddComponent<APIAccessCallbackChecker>();
		api.SetActive(true);
	}

	void Start()
	{
		UIManager.ChangeScreen("ScreenSellevikLogo");
	}
}
