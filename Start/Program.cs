// The host's part: what the engine does at launch. It builds the first scene's root object with
// the game's start class (by its name, as the scene names it) and steps the engine stand-in's
// frames in real time; the UI manager's log shows each screen, modal and overlay as it opens. The
// player's touches are given as the buttons tapped (--tap: the handler a button calls, on the
// component it calls it on), the finger put on an object of the world (--touch), the finger
// drawn across the screen (--drag) and two fingers pinching it (--pinch), as the scenes' buttons
// are not written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Launcher
{
    public const string StartClass = "GameStart";
    public const float FrameTime = 1.0f / 30.0f;
    // A player taps what they have seen for a moment, and one thing at a time.
    public const float Settle = 1.0f;
    // The frames a touch holds the finger down, and a drag holds it at each point.
    public const int TouchFrames = 3;

    public static int Main(string[] args)
    {
        string data = "gamedata";
        float seconds = 10.0f;
        List<string> actions = new List<string>();
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                data = args[i + 1];
            }
            else if (args[i] == "--seconds" && i + 1 < args.Length)
            {
                seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            else if (args[i] == "--tap" && i + 1 < args.Length)
            {
                actions.Add(args[i + 1]);
            }
            else if ((args[i] == "--touch" || args[i] == "--drag" || args[i] == "--pinch" || args[i] == "--wait") && i + 1 < args.Length)
            {
                actions.Add(args[i] + " " + args[i + 1]);
            }
            else
            {
                Console.Error.WriteLine("usage: Start [--data FOLDER] [--seconds N] [--tap [TARGET[N].]HANDLER[(ARG)] | --touch OBJECT | --drag X,Y/X,Y... | --pinch D/D... | --wait SECONDS]...");
                return 1;
            }
        }
        return Run(data, seconds, actions.ToArray()) ? 0 : 1;
    }

    /// <summary>
    /// Launches the game on the data folder and runs its frames for the given seconds; false when
    /// the start class is not in the build. The player's actions are done in order, one a second
    /// at most: a tap ("TARGET[N].HANDLER(ARG)", or "HANDLER" on the window on top) once its
    /// target has been live for a second, a touch ("--touch OBJECT") on the object's place on the
    /// screen, a drag ("--drag X,Y/X,Y...": down at the first screen point, through the others,
    /// lifted at the last), a pinch ("--pinch D/D...": two fingers D pixels apart, side by side
    /// about the screen's centre, then as far apart as each next D), a wait ("--wait SECONDS").
    /// </summary>
    public static bool Run(string data, float seconds, params string[] actions)
    {
        EngineHost.Reset();
        EngineHost.DataPath = data;
        // The engine loads the game's scripts before the first scene.
        Assembly.Load("Game");
        GameObject root = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(StartClass));
        root.name = StartClass;
        if (root.GetComponent(StartClass) == null)
        {
            Console.Error.WriteLine("Start: the start class " + StartClass + " is not in the build yet");
            return false;
        }
        Player player = new Player(actions);
        // The engine runs its frames in real time, as the network answers in real time: each frame
        // waits for its moment on the clock.
        Stopwatch clock = Stopwatch.StartNew();
        for (float t = 0.0f; t < seconds; t += FrameTime)
        {
            EngineHost.Step(FrameTime);
            player.Act(t + FrameTime);
            int wait = (int)((t + FrameTime) * 1000.0f - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        player.Report();
        return true;
    }

    // The player: does the actions in order, each once.
    class Player
    {
        readonly string[] m_actions;
        int m_next;
        float m_readyAt;
        float m_seenAt = -1.0f;
        // While the finger is down: the places it moves to next, one each TouchFrames frames; it
        // is lifted TouchFrames frames after the last.
        readonly Queue<Vector2> m_fingerPath = new Queue<Vector2>();
        // In a pinch, the second finger's places, moved with the first.
        readonly Queue<Vector2> m_secondPath = new Queue<Vector2>();
        int m_fingerFrames;

        public Player(string[] actions)
        {
            m_actions = actions;
        }

        public void Act(float now)
        {
            if (m_fingerFrames > 0 && --m_fingerFrames == 0)
            {
                bool moves = m_fingerPath.Count > 0;
                EngineHost.Finger(moves ? m_fingerPath.Dequeue() : (Vector2)Input.mousePosition, moves);
                bool second = m_secondPath.Count > 0;
                EngineHost.Finger(1, second ? m_secondPath.Dequeue() : Vector2.zero, second);
                m_fingerFrames = moves ? TouchFrames : 0;
            }
            if (m_next >= m_actions.Length || now < m_readyAt || m_fingerFrames > 0)
            {
                return;
            }
            string action = m_actions[m_next];
            if (action.StartsWith("--wait ", StringComparison.Ordinal))
            {
                m_readyAt = now + float.Parse(action.Substring(7), CultureInfo.InvariantCulture);
                m_next++;
                return;
            }
            if (action.StartsWith("--drag ", StringComparison.Ordinal))
            {
                UnityEngine.Debug.Log("Start: drag " + action.Substring(7));
                foreach (string point in action.Substring(7).Split('/'))
                {
                    string[] xy = point.Split(',');
                    m_fingerPath.Enqueue(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
                }
                EngineHost.Finger(m_fingerPath.Dequeue(), true);
                m_fingerFrames = TouchFrames;
                m_next++;
                m_readyAt = now + Settle;
                return;
            }
            if (action.StartsWith("--pinch ", StringComparison.Ordinal))
            {
                UnityEngine.Debug.Log("Start: pinch " + action.Substring(8));
                foreach (string apart in action.Substring(8).Split('/'))
                {
                    float half = float.Parse(apart, CultureInfo.InvariantCulture) * 0.5f;
                    m_fingerPath.Enqueue(new Vector2(Screen.width * 0.5f - half, Screen.height * 0.5f));
                    m_secondPath.Enqueue(new Vector2(Screen.width * 0.5f + half, Screen.height * 0.5f));
                }
                EngineHost.Finger(m_fingerPath.Dequeue(), true);
                EngineHost.Finger(1, m_secondPath.Dequeue(), true);
                m_fingerFrames = TouchFrames;
                m_next++;
                m_readyAt = now + Settle;
                return;
            }
            bool touch = action.StartsWith("--touch ", StringComparison.Ordinal);
            Tap tap = touch ? null : Tap.Parse(action);
            object target = touch ? (object)Shown(GameObject.Find(action.Substring(8))) : tap.Find();
            if (target == null)
            {
                m_seenAt = -1.0f;
                return;
            }
            if (m_seenAt < 0.0f)
            {
                m_seenAt = now;
            }
            if (now < m_seenAt + Settle)
            {
                return;
            }
            if (touch)
            {
                Vector3 place = CameraOf((GameObject)target).WorldToScreenPoint(((GameObject)target).transform.position);
                UnityEngine.Debug.Log("Start: touch " + ((GameObject)target).name + " at (" + (int)place.x + ", " + (int)place.y + ")");
                EngineHost.Finger(place, true);
                m_fingerFrames = TouchFrames;
            }
            else
            {
                tap.Do((Component)target);
            }
            m_next++;
            m_seenAt = -1.0f;
            m_readyAt = now + Settle;
        }

        // An object the player can see: one that a camera draws.
        static GameObject Shown(GameObject go)
        {
            return go != null && CameraOf(go) != null ? go : null;
        }

        public void Report()
        {
            if (m_next < m_actions.Length)
            {
                Console.Error.WriteLine("Start: not done, waiting for its target: " + m_actions[m_next]);
            }
        }

        // The camera that shows the object: of those that draw its layer, the one in front.
        static Camera CameraOf(GameObject go)
        {
            Camera front = null;
            foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
            {
                if ((c.cullingMask & (1 << go.layer)) != 0 && (front == null || c.depth > front.depth))
                {
                    front = c;
                }
            }
            return front;
        }
    }

    // A tap: TARGET (a component's class or its object's name; the Nth live one, counting from 1,
    // in the order they were made), the HANDLER its button calls, and the value the button passes.
    class Tap
    {
        string m_target;
        int m_index = 1;
        string m_handler;
        string m_arg;

        public static Tap Parse(string text)
        {
            Tap tap = new Tap();
            int open = text.IndexOf('(');
            if (open >= 0)
            {
                tap.m_arg = text.Substring(open + 1, text.LastIndexOf(')') - open - 1);
                text = text.Substring(0, open);
            }
            int dot = text.LastIndexOf('.');
            tap.m_handler = text.Substring(dot + 1);
            if (dot > 0)
            {
                tap.m_target = text.Substring(0, dot);
                int bracket = tap.m_target.IndexOf('[');
                if (bracket > 0)
                {
                    tap.m_index = int.Parse(tap.m_target.Substring(bracket + 1, tap.m_target.Length - bracket - 2), CultureInfo.InvariantCulture);
                    tap.m_target = tap.m_target.Substring(0, bracket);
                }
            }
            return tap;
        }

        // The live component the tap reaches, or null while there is none.
        public Component Find()
        {
            if (m_target == null)
            {
                UIBase top = UIManager.Internal == null ? null : UIManager.GetTopModal() ?? UIManager.CurrentScreen();
                return top != null && Handler(top.GetType()) != null ? top : null;
            }
            int seen = 0;
            foreach (MonoBehaviour c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                if ((c.GetType().Name == m_target || c.gameObject.name == m_target) && Handler(c.GetType()) != null && ++seen == m_index)
                {
                    return c;
                }
            }
            return null;
        }

        MethodInfo Handler(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == m_handler && (m_arg == null ? count <= 1 : count == 1))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Calls the handler as the button does, with its value (a button that passes its own
        // object passes the target's).
        public void Do(Component target)
        {
            UnityEngine.Debug.Log("Start: tap " + target.GetType().Name + (m_index > 1 ? "[" + m_index + "]" : "") + "." + m_handler + (m_arg != null ? "(" + m_arg + ")" : ""));
            MethodInfo m = Handler(target.GetType());
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type type = m.GetParameters()[0].ParameterType;
                args = new object[] { m_arg == null ? (type == typeof(GameObject) ? target.gameObject : type.IsValueType ? Activator.CreateInstance(type) : null)
                    : type.IsEnum ? Enum.Parse(type, m_arg) : Convert.ChangeType(m_arg, type, CultureInfo.InvariantCulture) };
            }
            try
            {
                IEnumerator routine = m.Invoke(target, args) as IEnumerator;
                if (routine != null)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogException(e.InnerException);
            }
        }
    }
}
