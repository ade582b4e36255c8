/*
 * Loads images, prefabs and encrypted tables from asset bundle files saved under SavPath(), and
 * falls back to Unity Resources whenever bundles are disabled in APIAgent or the file is absent.
 * It also writes, hash-checks, unzips and deletes those downloaded files. Synchronous loads
 * (LoadGameObject, LoadAllGameObject) open a bundle, take the object and unload the bundle unless
 * the caller passed one in. Asynchronous loads run as coroutines on the lazily created singleton,
 * at most two at once, with the rest queued in m_objectLoaderQueue, and they share m_loadingAssets
 * so one file is never opened by two loads at the same time. The nested AssetBundleBase subclasses
 * and the Bundle enum give named, path-configured entry points over LoadGameObject, while weapon
 * textures and icons are kept in per-instance caches with count limits.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

using SELLEVIK.Chopin.Script;

	/// <summary>
	/// An encapsulation of all asset bundle databases, so we don't have to check for empty ones, define them as dummy classes everywhere we use this or add a filethat doesn't read the same path.
	/// </summary>
	[CpLuaClass]
	public class AssetManager : MonoBehaviour {

		/// <summary>
		/// Pairs a weapon id with its texture in the weapon caches; an entry with id 0 and a null
		/// tex is what GetWeaponTextureFromCache returns on a miss.
		/// </summary>
		public struct WeaponTexture {
			public int		id;
			public Texture	tex;
		}

	    /// <summary>
	    /// Shared loader for one family of images: subclasses only supply paths and flags, and
	    /// GetObject turns them into a LoadGameObject call. The loading path reads only OutputPath,
	    /// OutputName, UseBatchNumbers, ResetShaders and IsCompressed; the other properties are
	    /// exposed through the two interfaces it implements.
	    /// </summary>
	    private abstract class AssetBundleBase : IAutoBuildProfile, IAssetBundle
	    {
	        public abstract string DisplayName { get; }
	        public abstract string ReadPath { get; }
	        public abstract string OutputPath { get; }
	        public abstract string OutputName { get; }
	        /// <summary>
	        /// Always the inverse of IsCompressed, so a subclass that overrides IsCompressed
	        /// changes both.
	        /// </summary>
	        public bool IsUncompressed { get { return !IsCompressed; } }

	        /// <summary>
	        /// The defaults below apply to every subclass here except TutorialAsset, which
	        /// overrides all five.
	        /// </summary>
	        public virtual int Split
	        {
	            get
	            {
	                return 5000;
	            }
	        }

	        public virtual bool IsRemoveExtension {
	            get
	            {
	                return true;
	            }
	        }

	        public virtual bool UseZip {
	            get
	            {
	                return true;
	            }
	        }

			public virtual int ZipSplit {
				get
				{
	                return 0;
	            }
	        }

	        public virtual bool UseBatchNumbers {
	            get
	            {
	                return false;
	            }
	        }

	        /// <summary>
	        /// Bundle file path relative to SavPath(). For EmotionsAsset it is
	        /// Images/Emotions/Emotions, one shared bundle for the whole family. With
	        /// UseBatchNumbers, as in TutorialAsset, each object has its own file, so
	        /// GetTexture("step1") reads Images/Tutorial/step1. ObjectName must already be set when
	        /// this is read.
	        /// </summary>
	        protected string LoadPath { get { return this.OutputPath + (this.UseBatchNumbers ? this.ObjectName : this.OutputName); } }
	        /// <summary>
	        /// Holds the requested object name only while one GetObject call runs, so that LoadPath
	        /// can see it; it is null at all other times.
	        /// </summary>
	        private string ObjectName { get; set; }
	        protected virtual bool ResetShaders { get { return false; } }
	        protected virtual bool IsCompressed { get { return false; } }

	        /// <summary>
	        /// Sets ObjectName, builds LoadPath from it, loads with forceLocal off and the
	        /// subclass's shader and compression flags, then clears ObjectName. Because the name
	        /// lives on the shared instance between those steps, calls on the same bundle object
	        /// must not overlap. When LoadGameObject falls back to Resources, the path becomes
	        /// OutputPath plus objName, e.g. Images/Emotions/smile.
	        /// </summary>
	        public T GetObject<T>(string objName) where T : UnityEngine.Object
	        {
	            this.ObjectName = objName;
	            T obj;
	            bool isCompressed = IsCompressed;
	            obj = AssetManager.LoadGameObject(LoadPath, objName, typeof(T), ResetShaders, false, isCompressed) as T;
	            // A null result is only logged; the caller still receives null.
	            if (obj == null)
	            {
	                Debug.LogWarning(obj + " is Null");
	            }
	            this.ObjectName = null;
	            return obj;
	        }

	        public Texture GetTexture(string imageName)
	        {
	            Texture tex = this.GetObject<Texture>(imageName);
	            return tex;
	        }

	        /// <summary>
	        /// Leaves uiTexture unchanged when either argument is null or the texture cannot be
	        /// loaded, so the widget keeps whatever it showed before.
	        /// </summary>
	        public void SetTexture(UITexture uiTexture, string imageName)
	        {
	            if (uiTexture == null)
	            {
	                return;
	            }

	            if (imageName == null)
	            {
	                return;
	            }

	            Texture tex = this.GetTexture(imageName);
	            if (tex == null)
	            {
	                return;
	            }

	            uiTexture.mainTexture = tex;
	        }
		}

		/// <summary>
		/// Each subclass below maps one folder of images to one bundle file, and only the four
		/// paths differ; GetTexture on this one loads from Images/Emotions/Emotions.
		/// </summary>
		private class EmotionsAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "Emotions"; } }
			public override string ReadPath { get { return "Resources/Images/Emotions"; } }
			public override string OutputPath { get { return "Images/Emotions/"; } }
			public override string OutputName { get { return "Emotions"; } }
		}

		private class GachaBgAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "Gacha Backgrounds"; } }
			public override string ReadPath { get { return "Resources/Images/GachaBg"; } }
			public override string OutputPath { get { return "Images/GachaBg/"; } }
			public override string OutputName { get { return "GachaBg"; } }
		}

		private class GeneralIconsAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "General Icons"; } }
			public override string ReadPath { get { return "Resources/Images/GeneralIcons"; } }
			public override string OutputPath { get { return "Images/GeneralIcons/"; } }
			public override string OutputName { get { return "GeneralIcons"; } }
		}

		private class GuildImagesAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "Guild Images"; } }
			public override string ReadPath { get { return "Resources/Images/GuildImages"; } }
			public override string OutputPath { get { return "Images/GuildImages/"; } }
			public override string OutputName { get { return "GuildImages"; } }
		}

		private class PvPAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "PvP Images"; } }
			public override string ReadPath { get { return "Resources/Images/PVPImages"; } }
			public override string OutputPath { get { return "Images/PVPImages/"; } }
			public override string OutputName { get { return "PVPImages"; } }

			/// <summary>
			/// Maps each PvP round to the background image name that SetPvPBg passes to the PvP
			/// bundle; rounds missing from the table leave the widget unchanged.
			/// </summary>
			public static readonly Dictionary<PvPInfomation.RoundType, string> BgTextureNameDic = new Dictionary<PvPInfomation.RoundType, string>
			{
				{ PvPInfomation.RoundType.QUALIFYING , "PVP_Ranking_Bg_000" },
				{ PvPInfomation.RoundType.SEMIFINALS , "PVP_Ranking_Bg_001" },
				{ PvPInfomation.RoundType.FINAL      , "PVP_Ranking_Bg_002" },
			};
		}

		private class TitleAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "Title Backgrounds"; } }
			public override string ReadPath { get { return "Resources/Images/TitleThemes"; } }
			public override string OutputPath { get { return "Images/TitleThemes/"; } }
			public override string OutputName { get { return "TitleThemes"; } }
		}

		/// <summary>
		/// Unlike the other families, every tutorial image is its own compressed bundle file named
		/// after the image, and GetObject reads that file fully into memory before opening it.
		/// </summary>
		private class TutorialAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "Tutorial Images"; } }
			public override string ReadPath { get { return "Resources/Images/Tutorial"; } }
			public override string OutputPath { get { return "Images/Tutorial/"; } }
			public override string OutputName { get { return "TutorialImages_"; } }
			public override int Split { get { return 1; } }
			public override bool IsRemoveExtension { get { return true; } }
			public override bool UseZip { get { return true; } }
			public override int ZipSplit { get { return 25; } }
			public override bool UseBatchNumbers { get { return true; } }
			protected override bool IsCompressed { get { return true; } }
		}

		private class UndergroundAsset : AssetBundleBase
		{
			public override string DisplayName { get { return "Underground"; } }
			public override string ReadPath { get { return "Resources/Images/Underground"; } }
			public override string OutputPath { get { return "Images/Underground/"; } }
			public override string OutputName { get { return "UndergroundImages"; } }
		}

        /// <summary>
        /// Keys of BundleDic; each value selects one of the static IAssetBundle instances declared
        /// further down.
        /// </summary>
        public enum Bundle
        {
            Emotions,
            GachaBg,
            GeneralIcons,
            GuildImages,
            PvP,
            Title,
            Tutorial,
            Underground,
        }

		#region singleton
		/// <summary>
		/// Folder prefix joined with item_NNNN names by GetItemTexture.
		/// </summary>
		private const string ITEM_ASSET_PATH = "Images/ItemResources/";
		/// <summary>
		/// Width of each weapon icon bundle block: ids 0 to 399 share WeaponIcons_0000, ids 400 to
		/// 799 share WeaponIcons_0400, and so on.
		/// </summary>
		public const int WEAPON_ICON_SPLIT = 400;
		/// <summary>
		/// AddWeaponIcon starts evicting once m_weaponIconCache holds more than this many entries.
		/// </summary>
		public const int MAX_WEAPON_ICON_CACHE = 400;
		/// <summary>
		/// Maximum number of icon ids removed in one eviction pass.
		/// </summary>
		public const int RELEASE_WEAPON_ICON = 200;
		private static AssetManager _instance = null;
		private static readonly object padlock = new object();

		/// <summary>
		/// Creates a GameObject carrying the component the first time it is read during play;
		/// outside play mode with no instance it returns null. The lock makes the null check and
		/// the creation one step if several threads read it.
		/// </summary>
		[CpLuaIgnoreBind]
		public static AssetManager Instance
		{
		    get
		    {
		        lock (padlock)
		        {
		            if (_instance == null && Application.isPlaying)
		            {
		                GameObject obj = new GameObject("SINGLETON::AssetManager");
		                _instance = obj.AddComponent<AssetManager>();
		            }

		            return _instance;
		        }
		    }
		}
		#endregion
		//END SINGLETON

		public static bool IsSafeMode()
		{
			// Safe mode requires the master data flag to be positive and, in addition, either a
			// device with 512 MB of system memory or less or at least one earlier low-memory
			// warning.
			if (masterDataManager.Instance.safeModeFlg <= 0)
			{
				return false;
			}

			if (SystemInfo.systemMemorySize <= 512 || UIUtil.WarnedLowMemoryCnt > 0)
			{
				return true;
			}
			return false;
		}
		public enum SystemSpec
		{
			Low = 0,
			Medium,
			High
		};
		public static SystemSpec GetSystemSpec()
		{
			// Fixed at Medium regardless of the device.
			return SystemSpec.Medium;
		}

		/// <summary>
		/// Loads a loose image file, not a bundle, from SavPath()/fname into a new Texture2D, or a
		/// texture from Resources. w, h, tf and useMipmap create the target texture, and useMipmap
		/// and readable control the final Apply.
		/// </summary>
		public static Texture LoadTexture(string fname, int w=1, int h=1, TextureFormat tf = TextureFormat.RGBA4444, bool useMipmap = false, bool readable = false)
		{
		    if (string.IsNullOrEmpty(fname))
		    {
		        Debug.LogWarning("[LoadTexture] Asset fname が ブランク");
		        return null;
		    }
		    // Paths containing Image/Tutorial/ are sent to the Tutorial bundle with that prefix
		    // removed, so Image/Tutorial/step1 loads step1 from it; the error log marks every such
		    // call.
		    if (fname.Contains("Image/Tutorial/"))
		    {
		        string newFname = fname.Replace("Image/Tutorial/", string.Empty);
		        Debug.LogError("Loading Tutorial Image using AssetManager.LoadTexture()!");
		        return Tutorial.GetTexture(newFname);
		    }

			Texture2D tex = null;

            // Resources is used when bundles are disabled or the file was never saved locally; a
            // missing file is only reported when bundles are enabled.
            if (!APIAgent.Instance.IsUseAssetBundle || !File.Exists(AssetManager.SavPath() + "/" + fname))
			{
                if (APIAgent.Instance.IsUseAssetBundle)
				{
					Debug.LogWarning("[LoadTexture] Asset '" + fname + "' not found, trying to load from resources");
				}
				// Resources paths carry no extension, so Images/foo.png becomes Images/foo and
				// Images/a.b.png becomes Images/a.b; the > 0 test leaves a name unchanged when its
				// only dot is the first character.
				if(fname.LastIndexOf(".")>0)fname = fname.Substring(0, fname.LastIndexOf("."));

				var res = Resources.Load(fname);
				if(res == null) return null;
				// The loaded asset is instantiated, so the caller gets its own copy rather than
				// the Resources asset; an asset that is not a Texture2D yields null from the cast.
				tex = UnityEngine.Object.Instantiate(res) as Texture2D;
				return tex;
			}
            else
            {
                // Bundle-enabled branch: the file's raw bytes are decoded into the new texture.
                tex = new Texture2D(w, h, tf, useMipmap);
                FileStream fs = new FileStream(AssetManager.SavPath() + "/" + fname, FileMode.Open);
                if (fs == null)
                {
                    return null;
                }

                // LoadAllBytes closes fs in every case, so the stream needs no further cleanup
                // here.
                var fileData = LoadAllBytes(fs);

                if (fileData != null)
                {
                    tex.LoadImage(fileData);
                }

                // Texture2D.Apply(Boolean updateMipmaps, Boolean makeNoLongerReadable)
                tex.Apply(useMipmap, !readable);
			}
			return tex;
		}

		/// <summary>
		/// Checks for a raw file under SavPath(); fname must include any extension it was saved
		/// with.
		/// </summary>
		public static bool IsImageExists(string fname)
		{
			bool exist = false;
			if(File.Exists(AssetManager.SavPath() + "/" + fname))
			{
				exist = true;
            }
			return exist;
		}

		/// <summary>
		/// Opens a bundle from SavPath()/file and returns it still loaded, so the caller owns it
		/// and must Unload it. Returns null when the file is absent, empty or cannot be opened.
		/// </summary>
		public static AssetBundle OpenAssetBundle(string file, bool isCompressed = false, bool isEncrypted = false)
		{
		    string savePath = AssetManager.SavPath() + "/" + file;
			AssetBundle bundle = null;
		    if (File.Exists(savePath))
		    {
				try
				{
					//アセットのサイズが0だったら消す DL不完全の可能性
					FileInfo fInfo = new FileInfo(savePath);
					// An empty file is deleted so that a later download can replace it; the caller
					// sees null, exactly as if the file were missing.
					if(fInfo.Length == 0)
					{
						File.Delete(savePath);
						DebugEx.LogLime("assetbundle size is 0 !! :" + savePath);
						return bundle;	//nullを返す
					}

					// 圧縮されている場合
					if(isCompressed || isEncrypted)
					{
						// Compressed and encrypted bundles are both read whole into memory. Only
						// encrypted ones are decrypted first, and only when the file yielded any
						// bytes.
						var bdata = File.ReadAllBytes(savePath);
						if (isEncrypted)
						{
							// The AES object is built once and kept in AesCryptoObj, shared with
							// the other encrypted loaders.
							if (AesCryptoObj == null)
							{
								AesCryptoObj = new CpAesCrypto(
									NpLocalDbController.createKey(),
									NpAddrController.AES_IV,
									1000, 128);
							}
							byte[] noCrypted = null;
							if (bdata != null && bdata.Length > 0)
							{
								noCrypted = AesCryptoObj.Decrypt(bdata);
								bdata = noCrypted;
							}
						}
						var zipAsset = AssetBundle.CreateFromMemoryImmediate(bdata);

						if (zipAsset != null)
						{
							bundle = zipAsset;
						}
					}
					else // 非圧縮のケース
					{
					    // Uncompressed bundles are opened straight from disk without being read
					    // into memory first.
					    bundle = AssetBundle.CreateFromFile(savePath);
					}
				}
				catch (Exception e)
				{
					// Any failure, including decryption or bundle creation, is logged and turns
					// into a null result.
					bundle = null;
					Debug.Log(e.Message);
				}
		    }
			return bundle;
		}


		/// <summary>
		/// Synchronously loads object oname of the given type from bundle file fname under
		/// SavPath(), or from Resources when bundles are off, forceLocal is set or the file is
		/// missing. The Resources path is fname's folder plus oname: Images/Weapon/Weapon_0012 with
		/// oname Weapon_0012 gives Images/Weapon/Weapon_0012. An empty oname uses fname as it is,
		/// and a fname without a slash uses oname alone. With preloadedBundle the file checks are
		/// skipped and the bundle is left open for the caller.
		/// </summary>
		public static UnityEngine.Object LoadGameObject(string fname, string oname, Type type, bool resetShaders = true, bool forceLocal = false, bool isCompressed = false, bool ignoreIfSafeMode = false, AssetBundle preloadedBundle = null)
		{
		    // Safe-mode skipping applies only when the caller opts in; the method then returns
		    // null without touching disk.
		    if (ignoreIfSafeMode && IsSafeMode())
			{
				return null;
			}

			if(preloadedBundle == null)
			{
				if(APIAgent.Instance == null || forceLocal || !APIAgent.Instance.IsUseAssetBundle || !File.Exists(SavPath() + "/" + fname))
				{
					return Resources.Load(string.IsNullOrEmpty(oname) ? fname : fname.Substring(0, fname.LastIndexOf("/")+1) + oname, type);
				}
			}

		    // Same full-path key that St_LoadGameObjectAsync registers in m_loadingAssets, so the
		    // check below matches its entries.
		    var path = SavPath() + "/" + fname;

            //２重ロード防止
		    if (m_loadingAssets != null && m_loadingAssets.ContainsKey(path))
		    {
		        // A file held by an asynchronous load is not opened a second time; the synchronous
		        // caller gets null instead of waiting.
		        return null;
		    }

		    AssetBundle ab = null;
			if(preloadedBundle != null)
			{
				ab = preloadedBundle;
			}
			else if(isCompressed)
			{
				// Compressed bundles are read into a byte array and opened from memory.
				var bdata = File.ReadAllBytes(SavPath() + "/" + fname);
				ab = AssetBundle.CreateFromMemoryImmediate(bdata);
			}
			else
			{
				ab = AssetBundle.CreateFromFile(path);
			}
			if (null == ab)
			{
				SmartBeat.SmartBeat.ForceTimeStamp(false);
				Debug.LogError("<color=red>Assetがありません！:" + path + "</color>");
				return null;
			}

			//JSONなどアセットバンドルではなくただのファイルが入っている場合はビルド時に自動的に表記に変えて読み込む
			UnityEngine.Object prefab = ab.Load(oname, type);
			if (null == prefab)
			{
				DebugEx.LogRed("<color=red>Assetファイルがありません！:" + oname + "</color>");
			}

			//マテリアル再設定　参考：
			//http://unity3d.com/support/documentation/Manual/MaterialsAndShaders.html#Setting%20Shaders%20in%20Code
			if (resetShaders)
			{
                // Every material in the bundle, not only those used by oname, gets the runtime
                // shader of the same name; names that Shader.Find cannot resolve keep their shader
                // and are logged.
                UnityEngine.Object[] materials = ab.LoadAll(typeof(Material));
				foreach (Material m in materials)
				{
					string shaderName = m.shader.name;
					Shader newShader = Shader.Find(shaderName);
					if (newShader != null)
					{
						m.shader = newShader;
					}
					else
					{
						Debug.Log("unable to refresh shader: " + shaderName + " in material " + m.name);
					}
				}
			}

			// Unload(false) closes the bundle but keeps objects already loaded from it, so prefab
			// stays usable. A preloaded bundle is left open because its owner, such as the weapon
			// icon bundle cache, keeps reusing it.
			if(preloadedBundle == null)
			{
				ab.Unload(false);
			}
			ab = null;

			return prefab;
		}

		/// <summary>
		/// Loads every object of the given type from a bundle, with the same safe-mode check,
		/// busy-path test, shader reset and unload as LoadGameObject. Unlike LoadGameObject, it has
		/// no Resources fallback: when bundles are off, forceLocal is set or the file is absent,
		/// the result is null.
		/// </summary>
		public static UnityEngine.Object[] LoadAllGameObject(
            string fname,
            Type type,
            bool resetShaders = true,
            bool forceLocal = false,
            bool isCompressed = false,
		    bool ignoreIfSafeMode = false,
            AssetBundle preloadedBundle = null)
		{
		    if (ignoreIfSafeMode && IsSafeMode())
			{
				return null;
			}

			if(preloadedBundle == null)
			{
				if(APIAgent.Instance == null || forceLocal || !APIAgent.Instance.IsUseAssetBundle || !File.Exists(SavPath() + "/" + fname))
				{
					return null;
				}
			}

		    var path = SavPath() + "/" + fname;
            //２重ロード防止
		    if (m_loadingAssets != null && m_loadingAssets.ContainsKey(path))
		    {
		        // Unlike LoadGameObject, this method logs the collision as an error.
		        UnityEngine.Debug.LogError("Already loading assetbundle " + fname + " via Async operation!");
		        return null;
		    }

		    AssetBundle ab = null;
			if(preloadedBundle != null)
			{
				ab = preloadedBundle;
			}
			else if(isCompressed)
			{
				var bdata = File.ReadAllBytes(SavPath() + "/" + fname);
				ab = AssetBundle.CreateFromMemoryImmediate(bdata);
			}
			else
			{
				ab = AssetBundle.CreateFromFile(path);
			}
			if (null == ab)
			{
				SmartBeat.SmartBeat.ForceTimeStamp(false);
				Debug.LogError("<color=red>Assetがありません！:" + path + "</color>");
				return null;
				}

			//JSONなどアセットバンドルではなくただのファイルが入っている場合はビルド時に自動的に表記に変えて読み込む
		    UnityEngine.Object[] prefab = ab.LoadAll(type);
			// An empty array is logged but still returned to the caller.
			if (prefab == null || prefab.Length == 0)
			{
				DebugEx.LogRed("<color=red>Assetファイルがありません！:" + fname + "</color>");
			}

			//マテリアル再設定　参考：
			//http://unity3d.com/support/documentation/Manual/MaterialsAndShaders.html#Setting%20Shaders%20in%20Code
			if (resetShaders)
			{
                UnityEngine.Object[] materials = ab.LoadAll(typeof(Material));
				foreach (Material m in materials)
				{
					string shaderName = m.shader.name;
					Shader newShader = Shader.Find(shaderName);
					if (newShader != null)
					{
						m.shader = newShader;
					}
					else
					{
						Debug.Log("unable to refresh shader: " + shaderName + " in material " + m.name);
					}
				}
			}

			// The returned array stays valid after Unload(false), since loaded objects survive it.
			if(preloadedBundle == null)
			{
				ab.Unload(false);
			}
			ab = null;

			return prefab;
		}

		/// <summary>
		/// Marks every queued load whose destination is checkObj, so that NextLoadWorker skips it
		/// when it is dequeued. Loads already running are not affected, and a null checkObj matches
		/// nothing.
		/// </summary>
		[CpLuaIgnoreBind]
		public static void RemoveIfExists(UnityEngine.Object checkObj)
		{
		    if (m_objectLoaderQueue != null)
			{
				foreach(var worker in m_objectLoaderQueue)
				{
					if (checkObj != null && worker.destination != null && checkObj == worker.destination)
					{
						worker.canUse = false;
					}
				}
			}
		}

		/// <summary>
		/// Drops all pending loads and forgets which files are being loaded. Coroutines already
		/// running continue and still deliver their results; their later Remove calls find nothing
		/// to remove.
		/// </summary>
		[CpLuaIgnoreBind]
		public static void RemoveAllQueuedLoads()
		{
			if(m_objectLoaderQueue != null)
			{
				m_objectLoaderQueue.Clear();
			}
		    if (m_objectWorkerList != null)
		    {
		        m_objectWorkerList.Clear();
		    }
		    if (m_loadingAssets != null)
		    {
		        m_loadingAssets.Clear();
		    }
		}

		/// <summary>
		/// Full paths of bundle files that an asynchronous load currently holds. Synchronous loads
		/// treat a hit as busy, and asynchronous ones wait for the entry to disappear. The
		/// dictionary is created on the first asynchronous load, so it may be null before that.
		/// </summary>
		public static Dictionary<string, LoadingAsset> m_loadingAssets;
		/// <summary>
		/// Loads waiting for a free slot, started in arrival order by NextLoadWorker.
		/// </summary>
		public static Queue<ObjectLoaderWrapper> m_objectLoaderQueue;
		/// <summary>
		/// Entries for loads currently running; its count is compared with
		/// MAX_CONCURRENT_ASYNC_LOAD.
		/// </summary>
		public static List<ObjectLoaderWrapper> m_objectWorkerList;
		/// <summary>
		/// At most this many bundle loads run at once; further requests wait in
		/// m_objectLoaderQueue.
		/// </summary>
		private static int MAX_CONCURRENT_ASYNC_LOAD = 2;
		/// <summary>
		/// Captures every argument of a deferred asynchronous load so that NextLoadWorker can
		/// replay it. RemoveIfExists clears canUse to cancel the load before it starts.
		/// </summary>
		public class ObjectLoaderWrapper
		{
			public string fname;
			public string oname;
			public Type assetType;
			public Action<UnityEngine.Object> act;
			public bool resetShaders;
			public UnityEngine.Object destination;
			public bool canUse = true;
			public bool isCompressed;
			public AssetBundle preloadedBundle;

			public ObjectLoaderWrapper(string f, string o, Type t, Action<UnityEngine.Object> a, bool r, UnityEngine.Object dest, bool compressed, AssetBundle preload)
			{
				fname = f;
				oname = o;
				assetType = t;
				act = a;
				resetShaders = r;
				destination = dest;
				canUse = true;
				isCompressed = compressed;
				preloadedBundle = preload;
			}
		};

		/// <summary>
		/// Marks one in-progress bundle file in m_loadingAssets. The reference count starts at 1,
		/// and isDone reports true once the count has been decremented to zero or below.
		/// </summary>
		public class LoadingAsset
		{
			public string path;
			public AssetBundle bundle;
			public int referenceCount;

			public LoadingAsset(string p)
			{
				path = p;
				bundle = null;
				referenceCount = 1;
			}

			public void AddCount()
			{
				referenceCount++;
			}
			public void RemoveCount()
			{
				referenceCount--;
			}

			public bool isDone()
			{
				return (referenceCount <= 0);
			}
		}

		/// <summary>
		/// 非同期アセットロード。プレハブ一つ対応
		/// </summary>
		/// <returns>The game object async.</returns>
		/// <param name="fname">Fname.</param>
		/// <param name="oname">Oname.</param>
		/// <param name="assetType">Asset type.</param>
		/// <param name="act">Act.</param>
        /// <param name="resetShaders">Reset shaders.</param>
        /// <param name="worker">Worker.</param>
		/// <param name="destination">worker destination</param>
		[CpLuaIgnoreBind]
		public static void LoadGameObjectAsync(string fname, string oname, Type assetType, Action<UnityEngine.Object> act, bool resetShaders = true, ObjectLoaderWrapper worker = null, UnityEngine.Object destination = null, bool isCompressed = false, bool ignoreIfSafeMode = false, AssetBundle preloadedBundle = null)
		{
			// Runs on the singleton's coroutine runner, so the singleton is created here if
			// needed. act receives the result in a later frame, or at once with null when
			// ignoreIfSafeMode is set in safe mode.
			Instance.StartCoroutine(St_LoadGameObjectAsync(fname, oname, assetType, act, resetShaders, worker, destination, isCompressed, ignoreIfSafeMode, preloadedBundle));
		}


		/// <summary>
		/// 非同期アセットロード。プレハブ一つ対応
		/// </summary>
		/// <returns>The game object async.</returns>
		/// <param name="fname">Fname.</param>
		/// <param name="oname">Oname.</param>
		/// <param name="assetType">Asset type.</param>
		/// <param name="act">Act.</param>
        /// <param name="resetShaders">Reset shaders.</param>
        /// <param name="worker">Worker.</param>
		/// <param name="destination">worker destination</param>

		// 	async method
		[CpLuaIgnoreBind]
		static IEnumerator St_LoadGameObjectAsync(string fname, string oname, Type assetType, Action<UnityEngine.Object> act, bool resetShaders = true, ObjectLoaderWrapper worker = null, UnityEngine.Object destination = null, bool isCompressed = false, bool ignoreIfSafeMode = false, AssetBundle preloadedBundle = null)
		{
		    if (ignoreIfSafeMode && IsSafeMode())
			{
				act(null);
				yield break;
			}

            // The three shared collections are created on demand here, and the synchronous
            // loaders' null checks guard against their absence before the first asynchronous load.
            if (m_loadingAssets == null)
            {
                m_loadingAssets = new Dictionary<string, LoadingAsset>();
            }
            if (m_objectLoaderQueue == null)
            {
                m_objectLoaderQueue = new Queue<ObjectLoaderWrapper>();
            }
            if (m_objectWorkerList == null)
            {
                m_objectWorkerList = new List<ObjectLoaderWrapper>();
            }

			var path = SavPath() + "/" + fname;
			// The Resources fallback is taken before the concurrency limit is checked, so it never
			// queues; it loads the folder plus oname without filtering by assetType.
			if(preloadedBundle == null)
			{
				if (!APIAgent.Instance.IsUseAssetBundle || !File.Exists(path))
				{
					var rpath = fname.Substring(0, fname.LastIndexOf("/")+1) + oname;
					ResourceRequest rr = Resources.LoadAsync(rpath);
					yield return(rr);
                    UnityEngine.Object obj = rr.asset;
					act(obj);
					yield break;
				}
			}

		    // When two loads are already running, the request is parked and this coroutine ends.
		    // NextLoadWorker restarts the queued copy later and passes the wrapper itself as
		    // worker.
		    if (m_objectWorkerList.Count >= MAX_CONCURRENT_ASYNC_LOAD)
		    {
		        m_objectLoaderQueue.Enqueue(new ObjectLoaderWrapper(fname, oname, assetType, act, resetShaders, destination, isCompressed, preloadedBundle));
		        yield break;
		    }

		    if (worker != null)
		    {
		        worker = new ObjectLoaderWrapper(fname, oname, assetType, act, resetShaders, destination, isCompressed, preloadedBundle);
		    }

			// NextLoadWorker removes this entry when the load ends, so each admitted load holds
			// one slot from here until every exit below.
			m_objectWorkerList.Add(worker);

			// Bundle loading waits until Unity's Caching system reports ready.
			while(!Caching.ready)
			{
				yield return null;
			}
			UnityEngine.Object objAsync = null;

			LoadingAsset cache = null;

			bool wasWaiting = false;

			// If another coroutine holds the same file, this one polls once per frame until that
			// entry is removed, then claims the path itself.
			while (m_loadingAssets.ContainsKey(path))
			{
				wasWaiting = true;
				yield return new WaitForEndOfFrame();
			}

			cache = new LoadingAsset(path);

			m_loadingAssets.Add(path, cache);

			// After a wait, one more end of frame passes before the bundle is opened.
			if (wasWaiting)
			{
				yield return new WaitForEndOfFrame();
			}

			while (!Caching.ready)
			{
				yield return null;
			}

			bool loaded = false;
			AssetBundle abcr = null;
			if(preloadedBundle != null)
			{
				abcr = preloadedBundle;
			}
			else if(isCompressed)
			{
				byte[] bdata = null;
				bdata = File.ReadAllBytes(path);
				// An empty file ends the load after freeing the path and the slot, without calling
				// act.
				if(bdata == null || bdata.Length == 0)
				{
					//エラー
					m_loadingAssets.Remove(cache.path);
					NextLoadWorker(worker);
					yield break;
				}

				abcr = AssetBundle.CreateFromMemoryImmediate(bdata);
			}
			else
			{
				abcr = AssetBundle.CreateFromFile(path);
			}

			// A bundle that fails to open also frees the path and the slot, and act is not called
			// here either.
			if (null == abcr)
			{
				Debug.LogError("err no asset at path:" + path);
                m_loadingAssets.Remove(cache.path);
				NextLoadWorker(worker);
				yield break;
			}
			// Loads oname filtered by assetType. An object missing from the bundle gives a null
			// asset, which is logged and still passed to act.
			AssetBundleRequest abr = abcr.LoadAsync(oname, assetType);
			yield return(abr);

            objAsync = abr.asset;
			if (null == objAsync)
			{
				Debug.LogWarning("onjAsync none:" + path);
			}
			else
			{
				loaded = true;
			}
			//マテリアル再設定　参考：
			//http://unity3d.com/support/documentation/Manual/MaterialsAndShaders.html#Setting%20Shaders%20in%20Code
			if (loaded && resetShaders)
			{
				// Shaders are refreshed only when the object was found.
				UnityEngine.Object[] materials = abcr.LoadAll(typeof(Material));
				foreach(Material m in materials)
				{
					string shaderName = m.shader.name;
					Shader newShader = Shader.Find(shaderName);
					if (newShader != null)
					{
						m.shader = newShader;
					}
					else
					{
						Debug.Log("unable to refresh shader: " + shaderName + " in material " + m.name);
					}
				}
			}

			// act runs before the bundle is unloaded, and the Unload(false) that follows keeps the
			// object it received valid.
			act(objAsync);
			objAsync = null;

			if (cache != null)
			{
				if(preloadedBundle == null)
				{
					abcr.Unload(false);
				}
                // Removing the path lets any coroutine polling for the same file proceed.
                m_loadingAssets.Remove(cache.path);
				cache.bundle = null;
			}
			else
			{
				if(preloadedBundle == null)
				{
					abcr.Unload(false);
				}
			}
			abcr = null;

			// Frees this slot and starts at most one queued load.
			NextLoadWorker(worker);
		}

		/// <summary>
		/// Removes the finished worker, then dequeues until it finds a request not cancelled by
		/// RemoveIfExists and starts only that one; cancelled requests are discarded. The restart
		/// runs on APIAgent's coroutine runner, with ignoreIfSafeMode false and a null destination.
		/// </summary>
		static void NextLoadWorker(ObjectLoaderWrapper worker)
		{
			m_objectWorkerList.Remove(worker);

			while(m_objectLoaderQueue.Count > 0)
			{
				var nextInQueue = m_objectLoaderQueue.Dequeue();
				if(nextInQueue.canUse)
				{
					APIAgent.Instance.StartCoroutine(St_LoadGameObjectAsync(nextInQueue.fname, nextInQueue.oname, nextInQueue.assetType, nextInQueue.act, nextInQueue.resetShaders, nextInQueue, null, nextInQueue.isCompressed, false, nextInQueue.preloadedBundle));
					break;
				}
			}
		}

		/// <summary>
		/// 暗号化されているアセットバンドルをロードする
		/// </summary>
		/// <returns>The encrypted game object.</returns>
		/// <param name="fname">アセットバンドル名</param>
		/// <param name="oname">オブジェクト名</param>
		/// <param name="type">タイプ名</param>
		/// <param name="act">アクション</param>
		/// <param name="forceLocal">ローカルから強制ロードするするかどうかのフラグ</param>
		[CpLuaIgnoreBind]
		public static void LoadEncryptedObject(string fname, string oname, Type type, Action<UnityEngine.Object> act, bool forceLocal = false)
		{
			// Synchronously loads an object from an AES-encrypted bundle and hands it to act
			// before the bundle is destroyed, falling back to Resources at folder plus oname on
			// each failure. Bundles off, forceLocal or a missing file go straight to Resources.
			if(forceLocal || APIAgent.Instance == null || !APIAgent.Instance.IsUseAssetBundle || ! File.Exists(SavPath() + "/" + fname))
			{
				Debug.LogWarning("Loading table " + oname + " from Resources");
				UnityEngine.Object obj = Resources.Load(fname.Substring(0, fname.LastIndexOf("/")+1) + oname, type);
				act(obj);

				return;
			}

			var path = SavPath() + "/" + fname;
			Debug.Log("[AssetManager.LoadGameObject] load object with path:" + path);

			// Read Data File
			byte[] data = null;
			try
			{
				// A read failure leaves data null, which skips decryption and leads to the
				// Resources fallback below.
				data = File.ReadAllBytes(SavPath() + "/" + fname);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not read data asset from path: " + e.Message);
			}


			// アセットバンドルの復号
			// 暗号化方式はAESを採用
			if (AesCryptoObj == null)
			{
				AesCryptoObj = new CpAesCrypto(
					NpLocalDbController.createKey(),
					NpAddrController.AES_IV,
					1000, 128);
			}

			byte[] decrypted = null;
			if (data != null && data.Length > 0)
			{
				try {
					// A file that fails to decrypt is deleted so it is not tried again, and the
					// object comes from Resources instead.
					decrypted = AesCryptoObj.Decrypt(data);
				}
					catch (Exception e)
				{
					Debug.LogWarning("Could not decrypt data asset: " + e.Message);
					File.Delete(path);
				}
			}

			if(decrypted == null || decrypted.Length == 0)
			{
				UnityEngine.Object localObj = Resources.Load(fname.Substring(0, fname.LastIndexOf("/")+1) + oname, type);
				act(localObj);

				return;
			}

			// 復号後のbyte配列をロード
			AssetBundle bundle = null;
			SmartBeat.SmartBeat.ForceTimeStamp(true);
			try
			{
				bundle = AssetBundle.CreateFromMemoryImmediate(decrypted);
			}
			catch (Exception e)
			{
				bundle = null;
				Debug.LogWarning("Could not CreateFromMemoryImmediate: " + e.Message);
			}

			if (bundle == null)
			{
				Debug.LogWarning("bundle cant be loaded, reverting to resources->" + path);
				// A decrypted payload that does not form a bundle is also deleted before the
				// fallback.
				File.Delete(path);
				UnityEngine.Object localObj = Resources.Load(fname.Substring(0, fname.LastIndexOf("/")+1) + oname, type);
				act(localObj);
			}
			else
			{
				// Unload(true) below destroys objects loaded from the bundle, so act must finish
				// using the object, or copy what it needs, before it returns.
				UnityEngine.Object obj = bundle.Load(oname, type);
				act(obj);
				// アセットバンドル破棄
				// →これがないと該当アセットでメモリをどんどん食っていく
				bundle.Unload(true);
			}
		}


		/// <summary>
		/// 暗号化されているアセットバンドルをロードする
		/// </summary>
		/// <returns>The encrypted game object.</returns>
		/// <param name="fname">アセットバンドル名</param>
		/// <param name="oname">オブジェクト名</param>
		/// <param name="type">タイプ名</param>
		/// <param name="act">アクション</param>
		/// <param name="forceLocal">ローカルから強制ロードするするかどうかのフラグ</param>
		[CpLuaIgnoreBind]
		public static IEnumerator LoadEncryptedObjectAsync(string fname, string oname, Type type, Action<UnityEngine.Object> act, bool forceLocal = false)
		{
		    // Coroutine form of LoadEncryptedObject, which the caller must run with
		    // StartCoroutine. It reads the file through WWW with a file URL, and each path ends in
		    // a single call to act, with Resources.LoadAsync used on every failure.
		    string fnameExt = fname;

			if(forceLocal || APIAgent.Instance == null || !APIAgent.Instance.IsUseAssetBundle || ! File.Exists(SavPath() + "/" + fname))
			{
				Debug.LogWarning("Loading table " + oname + " from Resources");
                ResourceRequest rr = Resources.LoadAsync(fname.Substring(0, fname.LastIndexOf("/") + 1) + oname, type);
                yield return (rr);
                UnityEngine.Object obj = rr.asset;
                act(obj);
				yield break;
			}

            UnityEngine.Object objAsync = null;

		    string url = "file://" + SavPath() + "/" + fnameExt;

		    // Spaces in the path are percent-encoded for the URL; other characters are passed as
		    // they are.
		    url = url.Replace(" ", "%20");   // スペース対応
		    using (WWW www = new WWW(url))
		    {
		        yield return www;

		        // アセットバンドルの復号
		        // 暗号化方式はAESを採用
		        if (AesCryptoObj == null)
		        {
		            AesCryptoObj = new CpAesCrypto(
		                NpLocalDbController.createKey(),
		                NpAddrController.AES_IV,
		                1000, 128);
		        }

		        byte[] dec = null;
		        try
		        {
		            dec = AesCryptoObj.Decrypt(www.bytes);
		        }
		        catch (Exception e)
		        {
		            Debug.LogWarning("Could not decrypt data asset: " + e.Message);
		            // キャッシュクリア
		            string dirPath = SavPath() + "/" + fname.Substring(0, fname.LastIndexOf("/") + 1);
		            string[] path_array = Directory.GetFiles(dirPath);
		            foreach (string file in path_array)
		            {
		                File.Delete(file);
		            }
		        }

		        if (dec == null || dec.Length == 0)
		        {
                    ResourceRequest rr = Resources.LoadAsync(fname.Substring(0, fname.LastIndexOf("/") + 1) + oname, type);
                    yield return (rr);
                    UnityEngine.Object obj = rr.asset;
                    act(obj);
                    yield break;
		        }

		        // 復号後のbyte配列をロード
		        AssetBundle bundle = null;

		        SmartBeat.SmartBeat.ForceTimeStamp(true);
		        try
		        {
		            bundle = AssetBundle.CreateFromMemoryImmediate(dec);
		        }
		        catch (Exception e)
		        {
                    bundle = null;
                    Debug.LogWarning("Could not CreateFromMemoryImmediate: " + e.Message);
		        }

		        if (bundle == null)
		        {
					// A payload that decrypts but does not open as a bundle deletes only this one
					// file before the fallback.
					string filePath = SavPath() + "/" + fnameExt;
                    Debug.LogWarning("bundle cant be loaded, reverting to resources->" + filePath);
					File.Delete(filePath);
                    // 非同期ロード
                    ResourceRequest rr = Resources.LoadAsync(fname.Substring(0, fname.LastIndexOf("/") + 1) + oname, type);
                    yield return (rr);
                    UnityEngine.Object obj = rr.asset;
                    act(obj);
                    yield break;
                }
                else
                {
                    // As in the synchronous version, Unload(true) right after act destroys the
                    // loaded object, so act must use it before returning.
                    objAsync = bundle.Load(oname, type);
                    act(objAsync);

                    //アセットバンドル破棄
                    bundle.Unload(true);
                }

		        www.Dispose();
		    }

		}

        /// <summary>
        /// Asset保存
        /// </summary>
        /// <param name="obj">アセットオブジェクト</param>
        /// <returns></returns>
        [CpLuaIgnoreBind]
        public static ErrorType Save(UnityEngine.Object obj)
        {
            // 現在対応中は画像と音源と、暗号化のバージョン管理外のアセットのみ
            if (obj is Texture2D)
            {
                // Textures and audio go to their own writers; anything else is written as the
                // bytes of a TextAsset, to SavPath()/SaveDirectoryName plus obj.name.
                return SaveTexture((Texture2D)obj);
            }
            else if (obj is AudioClip)
            {
                return SaveAudio((AudioClip)obj);
            }

            try
            {
                // SaveDirectoryName is joined without a separator, so a non-empty value must end
                // with a slash: Data/ gives SavPath()/Data/name.
                Directory.CreateDirectory(SavPath() + "/" + SaveDirectoryName);

                TextAsset ta = obj as TextAsset;
                SaveWrite(SavPath() + "/" + SaveDirectoryName + obj.name, ta.bytes);
                return ErrorType.NONE;
            }
            catch (IOException e)
            {
                Debug.Log("SaveTextureError:" + e.Message);
                // Every IO failure is reported as FILE_SIZE; other exception types are not caught
                // here.
                return ErrorType.FILE_SIZE;
            }
        }

        /// <summary>
		/// セーブテクスチャ
		/// </summary>
		/// <param name="tex"></param>
		/// <returns></returns>
		[CpLuaIgnoreBind]
		static ErrorType SaveTexture(Texture2D tex)
		{
			try
			{
				Directory.CreateDirectory(SavPath() + "/" + SaveDirectoryName);

				// Stored as PNG whatever the texture's source format, under the texture's name
				// with no extension added.
				byte[] data = tex.EncodeToPNG();
				SaveWrite(SavPath() + "/" + SaveDirectoryName + tex.name, data);
				// The texture is unloaded right after saving, so the caller must not use it
				// afterwards.
				UnLoad(tex);
				return ErrorType.NONE;
			}
			catch (IOException e)
			{
				Debug.Log("SaveTextureError:" + e.Message);
				return ErrorType.FILE_SIZE;
			}
		}

		/// <summary>
		/// セーブオーディオ
		/// </summary>
		/// <param name="clip"></param>
		/// <returns></returns>
		[CpLuaIgnoreBind]
		static ErrorType SaveAudio(AudioClip clip)
		{
			try
			{
				Directory.CreateDirectory(SavPath() + "/" + SaveDirectoryName);

				SavWav.Save(SavPath() + "/" + SaveDirectoryName + clip.name, clip);
				// Like SaveTexture, this releases the clip after writing it.
				UnLoad(clip);

				return ErrorType.NONE;
			}
			catch (IOException e)
			{
				Debug.LogError("SaveAudioError:" + e.Message);
				return ErrorType.FILE_SIZE;
			}
		}



		/// <summary>
		/// セーブされたデータがサーバデータと同一かを調べる
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="hashCheck"></param>
		/// <returns></returns>
		public static ErrorType HashCheck(byte[] bytes, string hashCheck)
		{
			// Compares only the first eight hex digits of the MD5 of bytes with hashCheck. A null
			// or empty hashCheck skips the check and counts as a match.
			try
			{
				//Md5をとってドキュメントデータと一致するかを確認する
				if (!string.IsNullOrEmpty(hashCheck))
				{
					using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
					{
						byte[] hash = md5.ComputeHash(bytes);

						var strBuilder = new StringBuilder();
						for (int i = 0; i < hash.Length; i++)
						{
							// Each byte becomes two lowercase hex digits; PadLeft restores the
							// leading zero, so 0x0a gives 0a rather than a, and the string stays
							// 32 characters long.
							strBuilder.Append(Convert.ToString(hash[i], 16).PadLeft(2, '0'));
						}
						string str = strBuilder.ToString();
						// Padding to 32 changes nothing when all sixteen digest bytes are present,
						// so the result is the prefix: a digest starting 9e 10 7d 9d gives
						// 9e107d9d.
						str = str.PadLeft(32, '0').Substring(0, 8);

						str = str.Substring(0, 8);
						Debug.Log("<color=orange> Checking hash " + str + "    vs orginal hash: " + hashCheck + "</color>");
						//一致しない場合は破棄
						if (str.Length == 0 || hashCheck.Length == 0 || hashCheck != str)
						{
							// The comparison is case-sensitive, so a server hash written in
							// uppercase never matches.
							Debug.Log("<color=red>hash error !! local:" + str + " x server:"+ hashCheck + "</color>");
							return ErrorType.HASH_FAIL;
						}
					}
				}
				return ErrorType.NONE;
			}
			catch (Exception e)
			{
				// Any exception, such as null bytes, is treated as a mismatch.
				Debug.LogError("Hash Check:" + e.Message);
        		return ErrorType.HASH_FAIL;
			}
		}

		public static ErrorType HashCheckFile(string path, string hashCheck)
		{
			try
			{
				// No hash or no file counts as success; only an existing file is checked, and an
				// empty file fails.
				if (!string.IsNullOrEmpty(hashCheck) && File.Exists(path))
				{
					var bytes = File.ReadAllBytes(path);
					if(bytes == null || bytes.Length == 0)
					{
						return ErrorType.HASH_FAIL;
					}
					return AssetManager.HashCheck(bytes, hashCheck);
				}
				return ErrorType.NONE;
			}
			catch (Exception e)
			{
				Debug.LogError("Hash Check file:" + e.Message);
        		return ErrorType.HASH_FAIL;
			}
		}

		/// <summary>
		/// セーブボディ
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="fname"></param>
		/// <returns></returns>
		[CpLuaIgnoreBind]
		public static ErrorType SaveAsset(byte[] bytes, string fname, bool requiresEncryption = false, string hashCheck = null)
		{
			// Writes bytes to SavPath()/SaveDirectoryName plus fname and replaces any existing
			// file. With requiresEncryption, the bytes are first AES-encrypted by a new object
			// built with the same arguments as AesCryptoObj. Success requires the file to exist
			// afterwards.
			try
			{
				Debug.Log(bytes.Length + ":saveAsset:" + SavPath() + "/" + SaveDirectoryName + fname);

				if(requiresEncryption)
				{
					CpAesCrypto aes = new CpAesCrypto(
									NpLocalDbController.createKey(),
									NpAddrController.AES_IV,
									1000, 128);

					bytes = aes.Encrypt(bytes);
				}

			    string savePath = SavPath();

				Directory.CreateDirectory(savePath + "/" + SaveDirectoryName);
				savePath = savePath + "/" + SaveDirectoryName + fname;

				// The old file is removed first, so a failed write leaves no stale copy that would
				// pass the existence check below.
				if (File.Exists(savePath)) File.Delete(savePath);

				SaveWrite(savePath, bytes);
				if (!File.Exists(savePath))
				{
					return ErrorType.FILE_SIZE;
				}
				return ErrorType.NONE;
			}
			catch (IOException e)
			{
				Debug.LogError("SaveAsset:" + e.Message);
				return ErrorType.FILE_SIZE;
			}
		}


		/// <summary>
		/// Result codes of the save, hash and unzip helpers; FILE_SIZE stands for any write
		/// failure.
		/// </summary>
		public enum ErrorType
		{
			NONE,
			FILE_SIZE,
			OTHER,
			HASH_FAIL,
			UNZIP_FAIL
		}

		/// <summary>
		/// Subfolder, with a trailing slash, that the save and unzip helpers insert between
		/// SavPath() and file names; empty means files go directly under SavPath(). The loaders do
		/// not add it, so files saved with a non-empty value must be loaded with that folder in
		/// their own relative name.
		/// </summary>
		static string SaveDirectoryName = String.Empty;	//自分でファイル名を変更したい時はこのメソッドを通して


		[CpLuaIgnoreBind]
		public static string GetSaveDirectoryName()
		{
		    return SaveDirectoryName;
		}
		/// <summary>
		/// Changing the value redirects every later save and unzip, for all callers.
		/// </summary>
		[CpLuaIgnoreBind]
		public static void SetSavDirectory(string dir)
		{
		    SaveDirectoryName = dir;
		}


		/// <summary>
		/// Root for every saved and loaded file. The folder is created on each call when it is
		/// missing, and an empty result makes every joined path start with a slash.
		/// </summary>
		public static string SavPath()
		{
			string path = string.Empty;
            path = NpDirectoryController.CreateAndGetApplicationSupport();
			if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}


		/// <summary>
		/// Created on first use by the encrypted loaders and reused afterwards; SaveAsset builds
		/// its own instance instead.
		/// </summary>
		static CpAesCrypto AesCryptoObj = null;

		/// <summary>
		/// Load a file locally fully in a readbytes buffer
		/// </summary>
		/// <returns>The all bytes.</returns>
		/// <param name="fs">Fs.</param>
		[CpLuaIgnoreBind]
		public static byte[] LoadAllBytes(FileStream fs)
		{
			// Reads the whole stream into one array sized from fs.Length, looping because Read may
			// return fewer bytes than asked; the loop ends when rest reaches zero and Read returns
			// 0. The stream is closed in every case, and after an IOException the partly filled
			// buffer is returned.
			if(fs == null) return null;
			byte[] buffer = null;
			try {
                buffer = new byte[fs.Length];
                int readed = 0;
                int rest = (int)fs.Length;
                int length = 0;

                while ((length = fs.Read(buffer, readed, rest)) > 0)
                {
                    rest -= length;
                    readed += length;
                }
            }
            catch(IOException e)
            {
                DebugEx.LogRed("AssetManager->IOException : " + e.Message);
            }
            finally
            {
                fs.Close();
            }

			return buffer;
		}

		[CpLuaIgnoreBind]
		public static string GetUnZipPath()
		{
			// Unzip target: SavPath()/ alone, or with SaveDirectoryName appended unless that value
			// is empty or just a slash.
			var zipSavePath = SavPath() + "/";
			if (!string.IsNullOrEmpty(SaveDirectoryName) && SaveDirectoryName != "/")
			{
				zipSavePath += AssetManager.SaveDirectoryName;
			}
			Debug.Log ("zip SavePath:" + zipSavePath + "        savedirname(" + SaveDirectoryName +")");
			return zipSavePath;
		}




        [CpLuaIgnoreBind]
        public static ErrorType UnZipFromBytes(byte[] data, string savePath = null, bool isCatchIsolated = false, Action<float> counterCallback = null)
        {
			try
			{
				if (string.IsNullOrEmpty(savePath))
				{
					savePath = GetUnZipPath();
				}

				// A result below one extracted entry counts as failure; savePath defaults to
				// GetUnZipPath() when it is null or empty.
				int count = NpDecompressController.DecompressFilesByCSharpZipWithByte(data, savePath, isCatchIsolated, counterCallback);
				if(count < 1) return ErrorType.UNZIP_FAIL;

				return ErrorType.NONE;
			}
			catch (IOException e)
			{
				// Only IO errors become UNZIP_FAIL; other exceptions propagate.
				Debug.Log("zip SavePath Error:" + e.Message);
				return ErrorType.UNZIP_FAIL;
			}
        }

	    [CpLuaIgnoreBind]
	    public static void UnzipAsync(byte[] data, Action<ErrorType> callback, Action<float> counterCallback, string savePath,
	        bool isCatchIsolated = false)
	    {
            // Unzips on a new thread so the caller is not blocked. Both callback and
            // counterCallback run on that thread, not Unity's main thread, so they must not call
            // Unity APIs directly.
            Thread thread = new Thread(() =>
			{
			    var ret = UnZipFromBytes(data, savePath, isCatchIsolated, counterCallback);

			    if (callback != null)
			    {
			        callback.Invoke(ret);
			    }

			    return;
			});

			thread.Start();
		}


        //再ダウンロード可能なメモリ解放
        public static void UnLoad(UnityEngine.Object obj, bool isLocal = false)
		{
			// Only the parameter is cleared below; the caller's own reference is left as it is.
			Resources.UnloadAsset (obj);
			obj = null;
		}


        /// <summary>
        /// ファイルがない場合は空のファイルを作成する
        /// </summary>
        /// <param name="path">Path.</param>
        [CpLuaIgnoreBind]
        public static void Touch(string path)
		{
            // ロード先指定
			path = SavPath() + "/" + path;
            
            // ディレクトリ先作成
            string dirName = path.Substring(0, path.LastIndexOf("/"));
			// path already starts with SavPath() and a slash, so dirName always contains at least
			// the save root.
			if (!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName))
            {
				Directory.CreateDirectory(dirName);
			}

            // ファイルがない場合は書き込み処理
			if (File.Exists(path) == false)
			{
				Debug.LogWarning("touching " + path);
				// File.Create opens a stream; closing it at once leaves an empty file without
				// holding a handle.
				File.Create(path).Close();
			}
		}

        // 書き込み処理
		[CpLuaIgnoreBind]
		static public void SaveWrite(string path, byte[] bytes)
        {
            float currentTime = UnityEngine.Time.realtimeSinceStartup;
            // Overwrites any existing file at this absolute path.
            File.WriteAllBytes(path, bytes);
        }

        // 書き込みファイルの削除
		[CpLuaIgnoreBind]
		public static void DeleteFile(string path)
		{
			try
            {
                // path is relative to SavPath(); a missing file is not an error, and other
                // failures are only logged.
                if (File.Exists(SavPath() + "/" + path))
                {
                    File.Delete(SavPath() + "/" + path);
                }
            }
			catch (Exception e)
			{
                Debug.LogError("DeleteFile:" + e.Message + " path:" + path);
            }
		}

        // ビルダー用実装　暫定
		[CpLuaIgnoreBind]
		public static void LoadEncryptedObject_builder(string filePath, string oname, Type type, Action<UnityEngine.Object> act, bool forceLocal = false)
        {
			// Reads a bundle from an absolute filePath, not from SavPath(); with encrypt false,
			// the decryption block is skipped. As elsewhere, Unload(true) destroys the object once
			// act returns.
			var encrypt = false; // builderのファイルは暗号化されていない前提

			// 暗号化の復号化
			byte[] bytes = File.ReadAllBytes(filePath);
			UnityEngine.Object resultObject = null;
			AssetBundle bundle = null;
			if (encrypt)
			{				
				if (AesCryptoObj == null)
				{
					AesCryptoObj = new CpAesCrypto(
						NpLocalDbController.createKey(),
						NpAddrController.AES_IV,
						1000, 128);
				}

				byte[] decrypted = null;
				try
				{
					decrypted = AesCryptoObj.Decrypt (bytes);
				}
				catch (Exception e)
				{
					Debug.LogWarning("Could not decrypt data asset: " + e.Message);
				}

				bundle = AssetBundle.CreateFromMemoryImmediate(decrypted);
			}
			else
			{
				bundle = AssetBundle.CreateFromMemoryImmediate(bytes);
			}

			resultObject = bundle.Load(oname, type);
			act(resultObject);
			bundle.Unload(true);
        }

        public static void SetItemTexture(int itemId, UITexture ut)
		{
			Texture tex = GetItemTexture (itemId);
			if (tex != null)
				ut.mainTexture = tex;
			else
				Debug.LogWarning ("No Item Texture: " + itemId);
		}

		[CpLuaIgnoreBind]
		public static void SetItemTexture (int itemId, Material mt) {
			Texture tex = GetItemTexture (itemId);
			if (tex != null)
				mt.mainTexture = tex;
			else
				Debug.LogWarning ("No Item Texture: " + itemId);
		}

		public static Texture GetItemTexture(int itemId)
		{
			// D4 pads to four digits, so item 7 becomes item_0007 and item 12345 stays item_12345;
			// each item has its own bundle file named after the image.
			string imageName = "item_" + itemId.ToString ("D4");
			Texture tex = (AssetManager.LoadGameObject (ITEM_ASSET_PATH + imageName, imageName, typeof(Texture), false) as Texture);

			return tex;
		}

		public static void SetGeneralTexture(string imageName, UITexture ut)
		{
			Texture tex = GetGeneralTexture (imageName);
			if (tex != null)
            {
				ut.mainTexture = tex;
			}
            else
            {
				Debug.LogWarning ("No General Image Texture: " + imageName);
			}
		}

		public static Texture GetGeneralTexture(string imageName)
		{
			// All general images come from one bundle file, and imageName picks the object inside
			// it; GetGeneralIcon uses the same pattern for icons.
			Texture tex = (AssetManager.LoadGameObject ("Images/GeneralImages/GeneralImages", imageName, typeof(Texture), false) as Texture);

			return tex;
		}

		public static void SetGeneralIcon(string imageName, UITexture ut)
		{
			Texture tex = GetGeneralIcon (imageName);
			if (tex != null)
            {
				ut.mainTexture = tex;
			}
            else
            {
				Debug.LogWarning ("No General Icon Texture: " + imageName);
			}
		}

		public static Texture GetGeneralIcon(string imageName)
		{
			Texture tex = (AssetManager.LoadGameObject ("Images/GeneralIcons/GeneralIcons", imageName, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetShopBannerTexture(string imageName)
		{
			// Unlike the other getters, this one refreshes material shaders after loading.
			Texture tex = (AssetManager.LoadGameObject ("Images/Shop/ShopImages", imageName, typeof(Texture), true) as Texture);

			return tex;
		}

		public static Texture GetGimmickIcon(int iconId)
		{
			var fname = UIUtil.Format ("gimmick_icon_{0:D3}", iconId);
			// Gimmick icons use one bundle file per icon, named like the object inside it.
			Texture tex = (AssetManager.LoadGameObject ("Images/GimmickIcons/" + fname, fname, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetGimmickIconSmall(string filename)
		{
			Texture tex = (AssetManager.LoadGameObject ("Images/GimmickIcons/" + filename, filename, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetArtifactIconTexture(int artifactId)
		{
			var fname = UIUtil.Format ("ArtifactIcon_{0:D3}", artifactId);
			// Artifact icons share one bundle, and the formatted id selects the object.
			Texture tex = (AssetManager.LoadGameObject ("Images/ArtifactIcons/ArtifactIcons", fname, typeof(Texture), false) as Texture);

			return tex;
		}

		public static void SetArtifactIconTexture(int artifactId, UITexture ut)
		{
			Texture tex = GetArtifactIconTexture (artifactId);
			if (tex != null)
				ut.mainTexture = tex;
			else
				Debug.LogWarning ("No Artifact Texture: " + artifactId);
		}

		/// <summary>
		/// The gacha background, top and character getters all read the shared ArtifactGacha bundle
		/// and differ only in the object-name prefix.
		/// </summary>
		public static Texture GetArtifactGachaBgTexture(int imgNo)
		{
			var fname = UIUtil.Format ("ArtifactGachaBg_{0:D2}", imgNo);
			Texture tex = (AssetManager.LoadGameObject ("Images/ArtifactGacha/ArtifactGacha", fname, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetArtifactGachaTopTexture(int imgNo)
		{
			var fname = UIUtil.Format ("ArtifactGachaTop_{0:D2}", imgNo);
			Texture tex = (AssetManager.LoadGameObject ("Images/ArtifactGacha/ArtifactGacha", fname, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetArtifactGachaCharaTexture(int imgNo)
		{
			var fname = UIUtil.Format ("ArtifactGachaChara_{0:D2}", imgNo);
			Texture tex = (AssetManager.LoadGameObject ("Images/ArtifactGacha/ArtifactGacha", fname, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetArtifactBoxTexture (int boxType, int imgNum)
		{
			var fname = UIUtil.Format ("ArtifactBox_{0:D2}_{1:D2}", boxType, imgNum);
			Texture tex = (AssetManager.LoadGameObject ("Images/ArtifactGacha/ArtifactGacha", fname, typeof(Texture), false) as Texture);

			return tex;
		}

		public static Texture GetArtifactGachaTexture (string name)
		{
            // An empty name returns null before any loading.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

			Texture tex = (AssetManager.LoadGameObject ("Images/ArtifactGacha/ArtifactGacha", name, typeof(Texture), false) as Texture);

			return tex;
		}

		public static void SetArtifactBoxTexture(int boxType, int imgNum, UITexture ut)
		{
			Texture tex = GetArtifactBoxTexture (boxType, imgNum);
			if (tex != null)
				ut.mainTexture = tex;
			else
				Debug.LogWarning ("No ArtifactBox Texture: " + boxType + "," + imgNum);
		}

		public static void SetArtifactGachaCharaTexture(int imgNum, UITexture ut)
		{
			Texture tex = GetArtifactGachaCharaTexture (imgNum);
			if (tex != null)
				ut.mainTexture = tex;
			else
				Debug.LogWarning ("No ArtifactGacha Chara Texture: " + imgNum);
		}

        public static Texture GetEventBannerTexture(string imageName)
        {
            // One bundle file per banner, named after the image.
            Texture tex = (AssetManager.LoadGameObject("Images/EventBanners/" + imageName, imageName, typeof(Texture), false) as Texture);
            return tex;
        }

        public static void SetEventBannerTexture(UITexture uiTexture, string imageName)
        {
            // With a null widget nothing is loaded, and a failed load leaves the widget unchanged
            // without a warning.
            if (uiTexture == null)
            {
                return;
            }

            Texture tex = GetEventBannerTexture(imageName);
            if (tex == null)
            {
                return;
            }

            uiTexture.mainTexture = tex;
        }

        /// <summary>
        /// Built once on first access from the eight static bundle instances below, one per Bundle
        /// value; those fields are initialised with the class, so they are non-null when this runs.
        /// </summary>
        [CpLuaIgnoreBind]
        public static Dictionary<Bundle, IAssetBundle> BundleDic
        {
            get
            {
                if (_BundleDic == null)
                {
                    Dictionary<Bundle, IAssetBundle> dic = new Dictionary<Bundle, IAssetBundle>();
                    dic.Add(Bundle.Emotions, Emotions);
                    dic.Add(Bundle.GachaBg, GachaBg);
                    dic.Add(Bundle.GeneralIcons, GeneralIcons);
                    dic.Add(Bundle.GuildImages, GuildImages);
                    dic.Add(Bundle.PvP, PvP);
                    dic.Add(Bundle.Title, Title);
                    dic.Add(Bundle.Tutorial, Tutorial);
                    dic.Add(Bundle.Underground, Underground);
                    _BundleDic = dic;
                }

                return _BundleDic;
            }
        }

        private static Dictionary<Bundle, IAssetBundle> _BundleDic = null;

        /// <summary>
        /// Each bundle family has one shared instance, whose ObjectName is set only during a
        /// GetObject call.
        /// </summary>
        public static readonly IAssetBundle Emotions = new EmotionsAsset();
        public static readonly IAssetBundle GachaBg = new GachaBgAsset();
		public static readonly IAssetBundle GeneralIcons = new GeneralIconsAsset();
		public static readonly IAssetBundle GuildImages = new GuildImagesAsset();
		public static readonly IAssetBundle PvP = new PvPAsset();
		public static readonly IAssetBundle Title = new TitleAsset();
		public static readonly IAssetBundle Tutorial = new TutorialAsset();
		public static readonly IAssetBundle Underground = new UndergroundAsset();

		#region BundleGetterMethods
        /// <summary>
        /// Instance methods, so callers go through AssetManager.Instance; both do nothing, or
        /// return null, for a Bundle value missing from BundleDic.
        /// </summary>
        public Texture GetTexture(Bundle bundle, string imageName)
        {
            if (BundleDic.ContainsKey(bundle) == false)
            {
                return null;
            }

			IAssetBundle assetBundle = BundleDic[bundle];
			if (assetBundle == null)
			{
				return null;
			}

            return assetBundle.GetTexture(imageName);
        }

        public void SetTexture(Bundle bundle, UITexture uiTexture, string imageName)
        {
            if (BundleDic.ContainsKey(bundle) == false)
            {
                return;
            }

			IAssetBundle assetBundle = BundleDic[bundle];
			if (assetBundle == null)
			{
				return;
			}

            assetBundle.SetTexture(uiTexture, imageName);
        }
		#endregion BundleGetterMethods

        public static void SetPvPBg(UITexture uiTexture, PvPInfomation.RoundType roundType)
        {
            // Looks up the PvPAsset table; an unmapped round leaves the widget unchanged.
            if (AssetManager.PvPAsset.BgTextureNameDic.ContainsKey(roundType) == false)
            {
                return;
            }
            AssetManager.PvP.SetTexture(uiTexture, AssetManager.PvPAsset.BgTextureNameDic[roundType]);
        }

        public static bool IsWeaponTextureExist(int weaponId)
        {
            // Checks for the raw file Images/Weapon/Weapon_NNNN under SavPath() (weapon 12 gives
            // Weapon_0012), the same bundle file SetWeaponTexture loads from; it does not look in
            // Resources.
            string weaponName = "Images/Weapon/Weapon_" + weaponId.ToString ("D4");

			if(AssetManager.IsImageExists(weaponName))
			{
				return true;
			}
			else
			{
				return false;
			}
        }

		/// <summary>
		/// Shows the full weapon image. It looks first in the two weapon caches, and otherwise
		/// loads the Weapon_NNNN bundle and caches the result.
		/// </summary>
		public static void SetWeaponTexture (int weaponId, UITexture ut, bool isMyWeapon = true) {

		    // In safe mode, all weapons use the own-weapon cache, matching
		    // AddWeaponTextureToCache.
		    if (IsSafeMode())
			{
				isMyWeapon = true;
			}

			Texture tex = null;
			// A miss comes back as the default entry with a null tex, which triggers the load
			// below.
			WeaponTexture weaponTexture = Instance.GetWeaponTextureFromCache (weaponId, isMyWeapon);
			tex = weaponTexture.tex;

			bool isAdd = false;
			if (tex == null)
			{
				string imageName = "Weapon_" + weaponId.ToString ("D4");
				tex = (AssetManager.LoadGameObject ("Images/Weapon/" + imageName, imageName, typeof(Texture), false) as Texture);
				isAdd = true;
			}
			// Only newly loaded, non-null textures are cached, so a failed load is tried again on
			// the next call.
			if (isAdd && tex != null)
			{
				Instance.AddWeaponTextureToCache (weaponId, tex, isMyWeapon);
			}

			// A null widget still loads and caches the texture.
			if (tex != null && ut != null)
			{
				ut.mainTexture = tex;
			}
		}

		[CpLuaIgnoreBind]
		public WeaponTexture GetWeaponTextureFromCache (int weaponId, bool isMyWeapon = true) 
		{
			// Searches the list that matches isMyWeapon first and then the other one, so a texture
			// cached under either owner is found; both searches are linear.
			if (isMyWeapon)
			{
				for (int i = 0; i<m_weaponCache.Count; i++)
				{
					if (weaponId == m_weaponCache[i].id)
					return m_weaponCache[i];
				}
				for (int i = 0; i<m_otherWeaponCache.Count; i++)
				{
					if (weaponId == m_otherWeaponCache[i].id)
					return m_otherWeaponCache[i];
				}
			}
			else
			{
				for (int i = 0; i<m_otherWeaponCache.Count; i++)
				{
					if (weaponId == m_otherWeaponCache[i].id)
					return m_otherWeaponCache[i];
				}
				for (int i = 0; i<m_weaponCache.Count; i++)
				{
					if (weaponId == m_weaponCache[i].id)
					return m_weaponCache[i];
				}
			}

			WeaponTexture weaponTexture;
			weaponTexture.id = 0;
			weaponTexture.tex = null;
			return weaponTexture;
		}

		[CpLuaIgnoreBind]
		public void AddWeaponTextureToCache (int weaponId, Texture tex, bool isMyWeapon)
		{
			// The own-weapon limit is the default; outside safe mode the limit matches the target
			// list. In safe mode, everything goes into m_weaponCache under the own-weapon limit.
			int maxWeaponCacheCount   = masterDataManager.Instance.myWeaponCacheLimit;

			if (!IsSafeMode())
			{
				maxWeaponCacheCount = isMyWeapon ? masterDataManager.Instance.myWeaponCacheLimit : masterDataManager.Instance.otherWeaponCacheLimit;
			}
			else
			{
				isMyWeapon = true;
			}

			if (isMyWeapon)
			{
				// When the list is full, the three oldest entries are dropped from the front and
				// unused assets are unloaded; with a limit of 30, adding to a full list leaves 28
				// entries.
				if (m_weaponCache.Count >= maxWeaponCacheCount)
				{
					m_weaponCache.RemoveAt(0);
					m_weaponCache.RemoveAt(0);
					m_weaponCache.RemoveAt(0);
					Resources.UnloadUnusedAssets ();

				}
				WeaponTexture weaponTexture;
				weaponTexture.id = weaponId;
				weaponTexture.tex = tex;

				// Entries are appended without checking for an existing id, so lookups return the
				// oldest copy.
				m_weaponCache.Add (weaponTexture);
			}
			else
			{
				if (m_otherWeaponCache.Count >= maxWeaponCacheCount)
				{
					m_otherWeaponCache.RemoveAt(0);
					m_otherWeaponCache.RemoveAt(0);
					m_otherWeaponCache.RemoveAt(0);
					Resources.UnloadUnusedAssets ();
				}
				WeaponTexture weaponTexture;
				weaponTexture.id = weaponId;
				weaponTexture.tex = tex;

				m_otherWeaponCache.Add (weaponTexture);
			}
		}

		/// <summary>
		/// Oldest-first lists of full weapon textures, one for the player's own weapons and one for
		/// other players' weapons.
		/// </summary>
		private List<WeaponTexture> m_weaponCache = new List<WeaponTexture> ();
		private List<WeaponTexture> m_otherWeaponCache = new List<WeaponTexture> ();
		#region アイコン用武器画像キャッシュ処理
		/// <summary>
		/// Returns true and enables the widget when an icon is shown. Ids at or below zero, or a
		/// failed load, disable the widget and return false.
		/// </summary>
		public static bool SetWeaponIconTexture (int weaponId, UITexture ut)
		{
			if (ut == null)
			{
				return false;
			}

			if (weaponId <= 0)
			{
				ut.enabled = false;
				return false;
			}

			Texture tex = null;

			if (Instance.m_weaponIconCache.ContainsKey(weaponId))
			{
				var weaponData = Instance.m_weaponIconCache[weaponId];
				tex = weaponData.tex;
			}
			else
			{
				// The block bundle holding this id stays open across calls. If it cannot be
				// opened, LoadGameObject falls back to the per-icon path
				// Images/WeaponIcons/WeaponIcon_NNNN on disk or in Resources.
				var assetBundle = Instance.GetWeaponIconAssetBundle(weaponId);
				string imageName = "WeaponIcon_" + weaponId.ToString("D4");
				AssetBundle innerAssetBundle = assetBundle;
				tex = (AssetManager.LoadGameObject("Images/WeaponIcons/" + imageName, imageName, typeof(Texture), false, false, false, false, innerAssetBundle) as Texture);
				if (tex != null)
				{
					Instance.AddWeaponIcon(weaponId, tex);
				}
			}

			if (tex != null)
			{
				ut.mainTexture = tex;
				ut.enabled = true;
				return true;
			}

			ut.enabled = false;
			return false;
		}
		
		public AssetBundle GetWeaponIconAssetBundle(int weaponId)
		{
			// Integer division rounds down to the block start: id 1234 gives 1200 and opens
			// WeaponIcons_1200, which ids 1200 to 1599 share.
			int assetBundleId = ((weaponId / WEAPON_ICON_SPLIT) * WEAPON_ICON_SPLIT);

			if (m_weaponIconAssetBundle.ContainsKey(assetBundleId))
			{
				return m_weaponIconAssetBundle[assetBundleId];
			}
			else
			{
				AssetBundle assetBundle = OpenAssetBundle("Images/WeaponIcons/WeaponIcons_" + assetBundleId.ToString("D4"));
				// A failed open is not cached, so the next call tries to open the file again.
				if (assetBundle != null)
				{
					m_weaponIconAssetBundle.Add(assetBundleId, assetBundle);
				}
				return assetBundle;
			}
		}

		public void AddWeaponIcon(int weaponId, Texture tex)
		{
			// When the cache exceeds MAX_WEAPON_ICON_CACHE, up to RELEASE_WEAPON_ICON of the
			// oldest ids are evicted in insertion order; 401 entries drop to 201 before the new
			// one is added.
			if (m_weaponIconCache.Count > MAX_WEAPON_ICON_CACHE)
			{
				for (int i=0; i<RELEASE_WEAPON_ICON; i++)
				{
					if (m_releaseWeaponIcons.Count > 0)
					{
						int releaseWeaponId = m_releaseWeaponIcons.Dequeue();
						if (m_weaponIconCache.ContainsKey(releaseWeaponId))
						{
							m_weaponIconCache.Remove(releaseWeaponId);
						}
					}
				}
				Resources.UnloadUnusedAssets();
			}

			if (!m_weaponIconCache.ContainsKey(weaponId))
			{
				var newData = new WeaponTexture();
				newData.id = weaponId;
				newData.tex = tex;
				m_weaponIconCache.Add(weaponId, newData);
				m_releaseWeaponIcons.Enqueue(weaponId);
			}
			else
			{
				// Replacing an existing id keeps its place in the queue, so it is evicted as early
				// as before.
				var data = m_weaponIconCache[weaponId];
				data.tex = tex;
				m_weaponIconCache[weaponId] = data;
			}
		}

		/// <summary>
		/// Only a full release clears anything; with false, both caches are kept.
		/// ReleaseWeaponBundles releases the bundles separately.
		/// </summary>
		public void ReleaseAllWeaponCaches(bool fullRelease)
		{
			ReleaseWeaponTextureCache(fullRelease);
			ReleaseWeaponIconCache(fullRelease);
		}

		private void ReleaseWeaponTextureCache(bool fullRelease)
		{
			if (fullRelease)
			{
				if (m_weaponCache != null)
				{
					m_weaponCache.Clear();
				}
				if (m_otherWeaponCache != null)
				{
					m_otherWeaponCache.Clear();
				}
			}
			
		}

		private void ReleaseWeaponIconCache(bool fullRelease)
		{
			if (fullRelease)
			{
				if (m_weaponIconCache != null)
				{
					m_weaponIconCache.Clear();
				}
				if (m_releaseWeaponIcons != null)
				{
					m_releaseWeaponIcons.Clear();
				}
			}
		}

		public void ReleaseWeaponBundles()
		{
			try
			{
				if (m_weaponIconAssetBundle != null)
				{
					foreach (var keyvalue in m_weaponIconAssetBundle)
					{
						var assetBundle = keyvalue.Value;
						if (assetBundle != null)
						{
							// Unload(false) closes each bundle but keeps textures already loaded
							// from it, so cached icons stay valid.
							assetBundle.Unload(false);
						}
					}
					m_weaponIconAssetBundle.Clear();
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Error releasing weapon assetbundles : " + e.Message);
			}
		}

		/// <summary>
		/// Open icon bundles keyed by block start id, a multiple of WEAPON_ICON_SPLIT.
		/// </summary>
		public Dictionary<int, AssetBundle>	m_weaponIconAssetBundle = new Dictionary<int, AssetBundle>();
		/// <summary>
		/// Loaded icons keyed by weapon id.
		/// </summary>
		private Dictionary<int, WeaponTexture>	m_weaponIconCache = new Dictionary<int, WeaponTexture>();
		/// <summary>
		/// Ids in the order they entered m_weaponIconCache, used to evict the oldest first.
		/// </summary>
		public Queue<int>						m_releaseWeaponIcons = new Queue<int>();
		#endregion

    }
