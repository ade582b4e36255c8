// Part of the engine stand-in (no Unity type): finds an asset by path under a folder, and builds the blank placeholders that stand for prefabs and art the project does not hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Assets
    {
        internal const int MaxFillDepth = 2;

        static Dictionary<string, Type> s_componentTypes;
        static int s_assemblyCount;

        // The prefabs whose component class goes by another name than the prefab (the game loads the one and asks it for the other).
        static readonly Dictionary<string, string> s_prefabComponents = new Dictionary<string, string>
        {
            { "TutorialOverlay", "TutorialOverlayManager" },
            { "LIstPartSingleEvent", "ListPartSingleEventItem" },
            { "LIstPartChampionshipEvent", "ListPartChampionshipEvent" },
            { "ListPartEventDaily", "ListPartDailyEvent" },
            { "WidgetMonsterIconLight", "MonsterIconLight" },
            { "WidgetMaterialObject", "MaterialIcon" },
            { "WidgetItemIcon", "WidgetItemChunkIcon" },
            { "WidgetSeedIcon", "SeedIcon" },
            { "WidgetStoneIcon", "StoneIcon" },
            { "ModalOther", "OtherScreenController" },
            { "PopupOptions", "ModalGameOption" },
            { "PopupTitleOption", "ModalTitleOption" },
            { "PopupTransferTitle", "TransferTitle" },
            { "PopupTransferPlatformSelect", "TransferSelectDialog" },
            { "PopupGuildHint", "PopupBrotherHint" },
            { "PopupInvite", "FriendInviteDialog" },
            { "ModalLineConfirmFriend", "ModalLineConfirm" },
            { "PopupInviteCodeInput", "ModalInviteCodeInput" },
            { "PopupInviteHelp", "InviteHelpDialog" },
            { "PopupMission", "ModalMission" },
            { "ListPartMission", "WidgetMission" },
            { "PopupNewsInfo", "ModalNewsInfo" },
            { "PopupNewsTwitter", "ModalNewsTwitter" },
            { "PopupNewsPresent", "ModalNewsPresent" },
            { "ListPartNews", "WidgetNews" },
            { "ListPartNewsPresent", "WidgetNewsPresent" },
            { "ModalMonsterPiece", "ModalMonsterFragment" },
            { "WindowMissionClearListAnimation", "WindowMissionClearAnimation" },
            { "PartyIndicator", "PageIndicator" },
            { "WidgetGachaSelect_XL", "WidgetGachaSelectButton" },
            { "WidgetGachaSelect_L", "WidgetGachaSelectButton" },
            { "WidgetGachaSelect_M", "WidgetGachaSelectButton" },
            { "WidgetGachaSelect_S", "WidgetGachaSelectButton" },
            { "ScreenGachaMachine", "ScreenGachaMachineMain" },
            { "PopupShopAgeConfirm", "PopupAgeConfirmation" },
            { "ScreenEvolveAnimation", "ScreenEvolve" },
            { "PopupEvolveInfo", "ModalEvolveInfo" },
            { "QuestTips", "WindowQuestTips" },
            { "ListPartPartyRankingLarge", "ListPartPartyRanking" },
            { "ListPartLeaderRankingLarge", "ListPartLeaderRanking" },
            { "PopupHistory", "HistoryDialogManager" },
            { "ListPartGachaHistory", "UICommonWidget" },
            { "ModalScore", "PopupScore" },
            { "WidgetMonsterPieceR1", "WidgetMonsterPieceR" },
            { "WidgetMonsterPieceR2", "WidgetMonsterPieceR" },
            { "WidgetMonsterPieceR3", "WidgetMonsterPieceR" },
            { "WidgetMonsterPieceR4", "WidgetMonsterPieceR" },
            { "WidgetMonsterPieceR5", "WidgetMonsterPieceR" },
            { "WidgetMonsterPieceR6", "WidgetMonsterPieceR" },
        };

        static readonly string[] s_audioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        internal static string FindFile(string root, string path)
        {
            string full = Path.Combine(root, path);
            if (File.Exists(full))
            {
                return full;
            }
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }

        static string LastSegment(string path)
        {
            string name = path.Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot > 0 ? name.Substring(0, dot) : name;
        }

        internal static Object LoadFrom(string root, string path, Type type)
        {
            if (type == null)
            {
                type = typeof(Object);
            }
            string name = LastSegment(path);
            string file = root == null ? null : FindFile(root, path);
            // A GameObject or component load builds a new prefab object on every call, whether or
            // not a file lies under the root; the engine instead gives null when nothing is at the
            // path and the same prefab object on each load.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = BuildPrefab(name, typeof(Component).IsAssignableFrom(type) ? type : null);
                return type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            if (file != null && type == typeof(Object))
            {
                type = TypeOfFile(file);
            }
            if (file != null && type == typeof(TextAsset))
            {
                return new TextAsset(name, File.ReadAllBytes(file));
            }
            if (type == typeof(Object))
            {
                return BuildPrefab(name, null);
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            if (file != null && typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return LoadData(type, name, File.ReadAllBytes(file));
            }
            // Other types get a blank asset of that type even when a file exists, named after the
            // path's last segment without its extension ("ui/Icon.png" gives "Icon"); the engine
            // would read the file, or give null when there is none.
            return CreateAsset(type, name);
        }

        // An untyped load gives the asset's own type, as the engine imported it from its file: a sound file is an audio clip (blank), any other file a TextAsset.
        static Type TypeOfFile(string file)
        {
            return Array.IndexOf(s_audioExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0 ? typeof(AudioClip) : typeof(TextAsset);
        }

        // A data asset (ScriptableObject) read from its JSON file: made, its serialized fields filled, then woken as the engine does on load.
        internal static Object LoadData(Type type, string name, byte[] json)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            SerializedJson.Populate(so, json);
            Engine.CallMessage(so, "Awake", null);
            Engine.CallMessage(so, "OnEnable", null);
            return so;
        }

        internal static Object CreateAsset(Type type, string name)
        {
            if (type == typeof(Texture) || type.IsAbstract)
            {
                type = typeof(Texture2D);
            }
            if (!typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static Type FindComponentType(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_componentTypes == null || s_assemblyCount != assemblies.Length)
            {
                s_assemblyCount = assemblies.Length;
                s_componentTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (Assembly a in assemblies)
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                        {
                            Type old;
                            if (!s_componentTypes.TryGetValue(t.Name, out old) || (old.Name != name && t.Name == name))
                            {
                                s_componentTypes[t.Name] = t;
                            }
                        }
                    }
                }
            }
            Type found;
            return s_componentTypes.TryGetValue(name, out found) ? found : null;
        }

        // A prefab stand-in: an asset object (outside the scene) holding the component its name or type gives, its serialized fields filled with placeholders; one that no class gives (art) is a placeholder itself.
        internal static GameObject BuildPrefab(string name, Type componentType)
        {
            GameObject root = new GameObject(name, true);
            string component;
            Type type = componentType ?? FindComponentType(s_prefabComponents.TryGetValue(name, out component) ? component : name);
            root.m_placeholder = type == null;
            if (type != null && !type.IsAbstract && type != typeof(Transform))
            {
                Component c = root.AddComponent(type);
                Fill(c, 1);
                PrefabData.Apply(c, name);
            }
            return root;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        /// <summary>
        /// Unlike the engine, where a reference the prefab leaves unset stays null, every null
        /// serialized field of a placeable Object type gets a blank object here, and an empty array
        /// or List gets ArrayLengths.For's count of them; an array already holding elements keeps
        /// its length and only its null slots are filled.
        /// </summary>
        internal static void Fill(Component c, int depth)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            PrefabPaths.Build(c);
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    object value = f.GetValue(c);
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1 && Placeable(ft.GetElementType()))
                    {
                        Array array = value as Array;
                        if (array == null || array.Length == 0)
                        {
                            array = Array.CreateInstance(ft.GetElementType(), ArrayLengths.For(f));
                        }
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) == null)
                            {
                                array.SetValue(Make(c, ft.GetElementType(), f.Name, depth), i);
                            }
                        }
                        f.SetValue(c, array);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Placeable(ft.GetGenericArguments()[0]))
                    {
                        IList list = value as IList;
                        if (list == null)
                        {
                            list = (IList)Activator.CreateInstance(ft);
                        }
                        if (list.Count == 0)
                        {
                            for (int i = ArrayLengths.For(f); i > 0; i--)
                            {
                                list.Add(Make(c, ft.GetGenericArguments()[0], f.Name, depth));
                            }
                        }
                        f.SetValue(c, list);
                    }
                    else if (value == null && Placeable(ft))
                    {
                        f.SetValue(c, Make(c, ft, f.Name, depth));
                    }
                    else if (value == null)
                    {
                        f.SetValue(c, Blank(ft));
                    }
                }
            }
        }

        // As the engine's deserializer leaves them: a string is empty, an array or List is empty, a serializable class is a new instance.
        static object Blank(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !Cloner.IsFrameworkType(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(t);
            }
            return null;
        }

        static bool Placeable(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !(typeof(Component).IsAssignableFrom(t) && t.IsAbstract) && !t.IsGenericTypeDefinition;
        }

        internal static Object Make(Component owner, Type type, string name, int depth)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return CreateAsset(type, name);
            }
            // Each sits in a blank holder of its own, as a prefab's widget sits in its group: a script that hides the widget's parent hides the holder, not the owner.
            Transform holder = Placeholders.GrowChild(owner.transform, name);
            GameObject child = Placeholders.GrowChild(holder, name).gameObject;
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (type == typeof(Transform))
            {
                return child.transform;
            }
            Component c = child.FindComponent(type) ?? child.AddComponent(type);
            // Filling stops at depth 2: BuildPrefab's component is depth 1, the components made
            // for its fields are depth 2 and are filled, but those made for theirs are not, so
            // their fields keep plain C# defaults (a string stays null) unless PrefabData.Apply
            // sets them, rather than the engine's blanks.
            if (depth < MaxFillDepth)
            {
                Fill(c, depth + 1);
            }
            PrefabData.Apply(c, type.Name);
            return c;
        }
    }
}
