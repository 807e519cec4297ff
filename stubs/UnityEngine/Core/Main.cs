// Stand-in for the Unity engine: the player. It loads the first scene of the layout, then reads
// typed commands from standard input, one a line, and runs frames between them (end of input
// quits). Tests drive the same player in-process through Boot/Execute/RunFrames/ResetWorld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Main
    {
        // Loads the first scene of the layout.
        public static void Boot()
        {
            List<string> names = Layout.SceneNames();
            if (names.Count == 0)
            {
                Debug.LogError("layout.txt holds no scene");
                return;
            }
            try
            {
                SceneManager.Load(names[0]);
            }
            catch (Exception e)
            {
                World.Report(e);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                try
                {
                    World.Frame();
                }
                catch (Exception e)
                {
                    World.Report(e);
                }
            }
        }

        // Destroys everything (DontDestroyOnLoad roots too), clears input, resets the clock.
        public static void ResetWorld()
        {
            World.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Layout.Reset();
            Resources.Reset();
            AndroidJavaObject.Reset();
            Application.s_quitRequested = false;
            World.s_exceptions = 0;
        }

        // Number of exceptions printed since the start (or the last ResetWorld).
        public static int ExceptionCount
        {
            get { return World.s_exceptions; }
        }

        // Runs one typed command, then at least one frame (more while its input is pending).
        // Words are split at spaces; a word in double quotes may hold spaces ("Main Camera").
        //   frames N            run N frames
        //   wait SECONDS        run the frames of that much time (1/30 s each)
        //   tap                 a touch/mouse press and release over two frames
        //   click PATH          pointer down/up/click on that object (PlayerPointer.Click)
        //   hold PATH SECONDS   pointer down on that object, that long, then up and click (PlayerPointer.Hold)
        //   drag PATH DX DY     a drag from that object (PlayerPointer.Drag)
        //   send PATH METHOD [ARG...]   SendMessage(METHOD, ARG) to that object
        //   key NAME            a key down, then up, for Input.GetKeyDown/GetKeyUp ("a", "space", "escape")
        //   type PATH TEXT      types TEXT into that object's InputField
        //   show [PATH]         the hierarchy (below PATH): active state, parts, Text contents
        //   scene               prints "scene NAME" of the active scene
        //   quit                quits (OnApplicationQuit)
        public static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            List<string> words = Layout.Words(line);
            string command = words[0];
            int frames = 1;
            try
            {
                switch (command)
                {
                    case "frames":
                        frames = Math.Max(1, int.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "wait":
                        frames = Math.Max(1, (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.FrameSeconds - 0.001f));
                        break;
                    case "tap":
                        Input.Tap();
                        break;
                    case "key":
                        Input.PressKey(words[1]);
                        break;
                    case "click":
                        {
                            GameObject go = Lookup(words[1]);
                            if (go != null)
                            {
                                PlayerPointer.Click(go);
                            }
                        }
                        break;
                    case "hold":
                        {
                            GameObject go = Lookup(words[1]);
                            if (go != null)
                            {
                                PlayerPointer.Hold(go, float.Parse(words[2], CultureInfo.InvariantCulture));
                            }
                        }
                        break;
                    case "drag":
                        {
                            GameObject go = Lookup(words[1]);
                            if (go != null)
                            {
                                PlayerPointer.Drag(go, float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                            }
                        }
                        break;
                    case "send":
                        {
                            GameObject go = Lookup(words[1]);
                            if (go != null)
                            {
                                string arg = words.Count > 3 ? string.Join(" ", words.GetRange(3, words.Count - 3)) : null;
                                go.SendMessage(words[2], arg, SendMessageOptions.RequireReceiver);
                            }
                        }
                        break;
                    case "type":
                        {
                            GameObject go = Lookup(words[1]);
                            if (go != null)
                            {
                                go.GetComponent<UI.InputField>().text = string.Join(" ", words.GetRange(2, words.Count - 2));
                            }
                        }
                        break;
                    case "show":
                        Show(words.Count > 1 ? words[1] : null);
                        break;
                    case "scene":
                        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                        break;
                    case "quit":
                        Application.Quit();
                        return;
                    default:
                        Console.WriteLine("Unknown command: " + line);
                        break;
                }
            }
            catch (Exception e)
            {
                World.Report(e);
            }
            // What the command destroyed is gone before the next frame, as at a frame's end.
            World.ProcessDestroys();
            RunFrames(frames);
            while (Input.Pending)
            {
                RunFrames(1);
            }
        }

        // An object by path: active ones as GameObject.Find sees them, else any with that path.
        private static GameObject Lookup(string path)
        {
            GameObject go = World.FindActive(path) ?? World.FindAny(path);
            if (go == null)
            {
                Console.WriteLine("No object " + path);
            }
            return go;
        }

        private static void Show(string path)
        {
            if (path == null)
            {
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                foreach (GameObject root in World.Roots())
                {
                    Show(root, 0);
                }
                return;
            }
            GameObject go = Lookup(path);
            if (go != null)
            {
                Show(go, 0);
            }
        }

        private static void Show(GameObject go, int depth)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(' ', depth * 2).Append(go.name);
            // One of several same-named siblings shows its index, as a path names it: NAME[n].
            Transform parent = go.transform.m_parent;
            List<Transform> named = parent != null ? parent.m_children.Where(c => c.name == go.name && !c.m_gameObject.m_destroyed).ToList() : null;
            if (named != null && named.Count > 1)
            {
                sb.Append('[').Append(named.IndexOf(go.transform)).Append(']');
            }
            sb.Append(go.activeSelf ? " (active)" : " (inactive)");
            if (go.m_isBlank)
            {
                sb.Append(" (blank)");
            }
            bool first = true;
            foreach (Component c in go.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                sb.Append(first ? ": " : ", ").Append(c.GetType().Name);
                first = false;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled)
                {
                    sb.Append(" (disabled)");
                }
                AudioSource audio = c as AudioSource;
                if (audio != null)
                {
                    sb.Append(" clip=").Append(audio.clip != null ? audio.clip.name : "none").Append(audio.isPlaying ? " playing" : " stopped");
                }
                UI.Image image = c as UI.Image;
                if (image != null && image.sprite != null)
                {
                    sb.Append(" sprite=").Append(image.sprite.name);
                }
                string text = TextOf(c);
                if (text != null)
                {
                    sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                }
            }
            Console.WriteLine(sb.ToString());
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Show(child.gameObject, depth + 1);
            }
        }

        // The text shown by an engine text part (UnityEngine.UI.Text and the like).
        private static string TextOf(Component c)
        {
            Type t = c.GetType();
            if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
            {
                return null;
            }
            PropertyInfo p = t.GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
            if (p == null || p.PropertyType != typeof(string) || !p.CanRead)
            {
                return null;
            }
            return (string)p.GetValue(c, null) ?? string.Empty;
        }
    }

    // The program's entry point (Main itself cannot hold a method named Main in C#).
    public static class Player
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            UnityEngine.Main.Boot();
            string line;
            while (!Application.s_quitRequested && (line = Console.In.ReadLine()) != null)
            {
                UnityEngine.Main.Execute(line);
            }
            Application.Quit();
            Console.Out.Flush();
            bool allow = Environment.GetEnvironmentVariable("GAME_ALLOW_EXCEPTIONS") == "1";
            return World.s_exceptions > 0 && !allow ? 1 : 0;
        }
    }
}
