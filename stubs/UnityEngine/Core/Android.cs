// Stand-in for the Unity engine: AndroidJavaClass/AndroidJavaObject, standing in for the game's
// Android activity. "request" answers device values from the setting file Resources/device.txt
// (key=value lines; the environment variable GAME_DEVICE_FILE may name another such file); "pay"
// is the billing service: it answers UNPAID a frame later by sending "PayCallBack" to the
// BuyCallBackManager object (only a test may switch it to paid with AnswerPaidForTest). Every
// other call does nothing and returns the default value.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static Dictionary<string, string> s_device;
        private static bool s_answerPaid;
        private readonly string m_className;

        public AndroidJavaObject(string className)
        {
            m_className = className;
        }

        // For tests only: makes the billing stand-in answer paid (true) or unpaid (false).
        public static void AnswerPaidForTest(bool paid)
        {
            s_answerPaid = paid;
        }

        internal static void Reset()
        {
            s_answerPaid = false;
            s_device = null;
        }

        internal static string Device(string key)
        {
            if (s_device == null)
            {
                s_device = new Dictionary<string, string>();
                string file = Environment.GetEnvironmentVariable("GAME_DEVICE_FILE");
                if (string.IsNullOrEmpty(file))
                {
                    file = Path.Combine(Resources.Folder, "device.txt");
                }
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && !line.TrimStart().StartsWith("#"))
                        {
                            s_device[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                        }
                    }
                }
            }
            string value;
            return s_device.TryGetValue(key, out value) ? value : string.Empty;
        }

        public void Call(string methodName, params object[] args)
        {
            Answer(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object r = Answer(methodName, args);
            return r is T ? (T)r : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_className + "." + fieldName);
            }
            return default(T);
        }

        public void Dispose()
        {
        }

        private object Answer(string methodName, object[] args)
        {
            if (methodName == "request" && args != null && args.Length > 0)
            {
                return Device(Convert.ToString(args[0]));
            }
            if (methodName == "pay" && args != null && args.Length > 0)
            {
                string message = args[0] + (s_answerPaid ? "|1|0|paid|" : "|0|0|unpaid|");
                MainThread.Post(() =>
                {
                    GameObject receiver = World.FindActive("BuyCallBackManager");
                    if (receiver != null)
                    {
                        receiver.SendMessage("PayCallBack", message);
                    }
                    else
                    {
                        Debug.Log("Billing: no BuyCallBackManager for " + message);
                    }
                });
            }
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
