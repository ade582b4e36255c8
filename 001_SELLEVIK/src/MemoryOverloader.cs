/*
 * Grows memory on demand for testing. An on-screen GUI draws two buttons: one appends a 5 MB char
 * array to a retained list, the other loads textures thirty times into a retained list. Labels
 * below the buttons report the accumulated totals. Keeping the references in the lists stops the
 * allocations from being collected. A single instance is created lazily by the locked Instance
 * getter, which also runs Init so the lists exist before any button uses them.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class MemoryOverloader : MonoBehaviour
{
	public static MemoryOverloader Instance
	{
		get
		{
			// The lock lets only one caller at a time run the null check and creation, so
			// concurrent first calls cannot create two GameObjects.
			lock (padlock)
			{
				if (_instance == null)
				{
					// Need to create a new GameObject to attach the singleton to.
					var singletonObject = new GameObject("SINGLETON::MemoryOverloader");
					_instance = singletonObject.AddComponent<MemoryOverloader>();

					_instance.Init();
				}
				return _instance;
			}
		}
	}
	private static MemoryOverloader _instance = null;
	private static readonly object padlock = new object();

	/// <summary>
	/// Holds every heap block added so the garbage collector cannot reclaim them;
	/// GetCurrentIncreasedHeapSize sums their lengths.
	/// </summary>
	private List<char[]> m_charArrayList;
	/// <summary>
	/// Holds every loaded texture; its Count is what the texture label shows.
	/// </summary>
	private List<Texture> m_texList;
	/// <summary>
	/// Most recently loaded texture, drawn as a 64x64 preview to the right of the texture button
	/// when it is not null.
	/// </summary>
	private Texture m_lastTexture;
	public void Init()
	{
		m_charArrayList = new List<char[]>();
		m_texList = new List<Texture>();
		m_lastTexture = null;
	}

	/// <summary>
	/// Runs on every GUI event. Positions start at 5% of screen width and 10% of screen height,
	/// with the two 60-pixel buttons stacked and the labels at +120 and +150 below them.
	/// </summary>
	void OnGUI()
	{
		GUIStyle guiLbl = GUI.skin.label; // label style to customize
		int defaultFontSize = 20;         // new font-size to apply
		GUI.skin.button.fontSize = defaultFontSize;
		defaultFontSize = defaultFontSize;
		GUI.skin.box.fontSize = defaultFontSize;
		guiLbl.fontSize = defaultFontSize;             // now , change the font size

		if (GUI.Button(new Rect(UIUtil.ScreenWidth * 0.05f,
		                        UIUtil.ScreenHeight * 0.1f,
		                        250,
		                        60), "Heap Memory +5 MB"))
		{
			IncreaseHeapMemory();
		}

		if (GUI.Button(new Rect(UIUtil.ScreenWidth * 0.05f,
		                        UIUtil.ScreenHeight * 0.1f + 60,
		                        250,
		                        60), "Texture Memory +5 MB"))
		{
			IncreaseTextureMemoryETC();
		}

		GUI.color = Color.black;
		GUI.Label(new Rect(UIUtil.ScreenWidth * 0.05f,
		                        UIUtil.ScreenHeight * 0.1f + 120,
		                        250,
		                        60), "+ HEAP : " + GetCurrentIncreasedHeapSize().ToString() + " MB");
		GUI.Label(new Rect(UIUtil.ScreenWidth * 0.05f,
		                   UIUtil.ScreenHeight * 0.1f + 150,
		                   250,
		                   60), "+ TEXTURE : " + GetCurrentIncreasedTextureSize().ToString() + " MB");
		if (m_lastTexture != null)
		{
			GUI.DrawTexture(new Rect(UIUtil.ScreenWidth * 0.05f + 250,
			                         UIUtil.ScreenHeight * 0.1f + 60,
			                         64,
			                         64), m_lastTexture);
		}
	}

	void IncreaseHeapMemory()
	{
		// A C# char is 2 bytes, so 1024*1024*5/2 = 2,621,440 chars make 5,242,880 bytes, which is
		// 5 MB per press.
		int len = 1024 * 1024 * 5 / 2;
		char[] newChar = new char[len];
		Debug.Log("Creating char array of size " + len + "  size of char: " + sizeof(char));
		for (int i = 0; i < newChar.Length; ++i)
		{
			newChar[0] = 'a';
		}
		// Adding the array to the list keeps it reachable; without this the block could be
		// collected as soon as the method returns.
		m_charArrayList.Add(newChar);
	}

	float GetCurrentIncreasedHeapSize()
	{
		// An instance not created through Instance never ran Init, so the list is created here
		// before it is enumerated.
		if (m_charArrayList == null)
		{
			Init();
		}
		int size = 0;
		foreach (char[] c in m_charArrayList)
		{
			size += c.Length;
		}
		// Converts the char count to bytes. For example, two presses give 5,242,880 chars × 2 =
		// 10,485,760 bytes, which divided by 1024 twice is 10.0 MB.
		size = size * sizeof(char);
		return (float)size / 1024.0f / 1024.0f;
	}
	void IncreaseTextureMemoryETC()
	{
		System.Diagnostics.Stopwatch prefabStopwatch = null;
		{
			prefabStopwatch = new System.Diagnostics.Stopwatch();
			prefabStopwatch.Start();
		}
		
		// Each of the 30 iterations loads the same asset path again and stores the first two
		// returned objects; a null result is logged and skipped.
		for (int i = 0; i < 30; ++i)
		{
			string bossName = "monster_1811";
			Object[] o = AssetManager.LoadAllGameObject("Images/QuestMonster/" + bossName,
			                                           typeof(Texture),
			                                           false, false, true, false);
			
			if (o == null)
			{
				Debug.LogWarning("MapOverloader -> Couldnt find " + bossName);
				continue;
			}
			m_texList.Add(o[0] as Texture);
			m_texList.Add(o[1] as Texture);
			m_lastTexture = o[0] as Texture;
		}
		{
			System.TimeSpan ts = prefabStopwatch.Elapsed;
			// Elapsed time is printed as hours:minutes:seconds.hundredths because Milliseconds/10
			// yields hundredths; for example, 1,234 ms gives 00:00:01.23.
			UnityEngine.Debug.LogWarning("<color=orange>" +
			                             " loaded texture in Total Time -> " + string.Format("{0:00}:{1:00}:{2:00}.{3:00}",
			                                                                                 ts.Hours, ts.Minutes, ts.Seconds,
			                                                                                 ts.Milliseconds / 10) + "</color>");
			
		}

	}
	void IncreaseTextureMemoryRGB()
	{
		System.Diagnostics.Stopwatch prefabStopwatch = null;
		{
			prefabStopwatch = new System.Diagnostics.Stopwatch();
			prefabStopwatch.Start();
		}
		
		// Works like the other loader, but each iteration fetches one texture by path and name and
		// stores only that one.
		for (int i = 0; i < 30; ++i)
		{
			string bossName = "monster_1817";
			Texture tex = AssetManager.LoadGameObject("Images/QuestMonster/" + bossName,
			                                          bossName,
			                                          typeof(Texture),
			                                          false, false, true, false) as Texture;
			
			if (tex == null)
			{
				Debug.LogWarning("MapOverloader -> Couldnt find " + bossName);
				continue;
			}
			m_texList.Add(tex);
			m_lastTexture = tex;
		}
		
		{
			System.TimeSpan ts = prefabStopwatch.Elapsed;
			UnityEngine.Debug.LogWarning("<color=orange>" +
			                             " loaded texture in Total Time -> " + string.Format("{0:00}:{1:00}:{2:00}.{3:00}",
			                                                                                 ts.Hours, ts.Minutes, ts.Seconds,
			                                                                                 ts.Milliseconds / 10) + "</color>");
			
		}
	}
	float GetCurrentIncreasedTextureSize()
	{
		// Returns the number of stored textures as a float, not a byte size.
		return m_texList.Count * 1.0f;
	}
}
