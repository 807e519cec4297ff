// Stand-in for the game's server: reads its settings, the port from the game's setting
// Resources/server.txt and the running activities from activities.txt beside the program.
using System;
using System.IO;

namespace GameServer
{
    /// <summary>
    /// "key=value" lines: the port of the setting file that the game's ServerAdress reads too, and
    /// the activity setting.
    /// </summary>
    public static class ServerSetting
    {
        public static int ReadPort(string path)
        {
            return Read(path, "port");
        }

        /// <summary>The value of key in activities.txt beside the program.</summary>
        public static int ReadActivity(string key)
        {
            return Read(Path.Combine(AppContext.BaseDirectory, "activities.txt"), key);
        }

        private static int Read(string path, string key)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                int index = lines[i].IndexOf('=');
                if (index > 0 && lines[i].Substring(0, index).Trim() == key)
                {
                    return int.Parse(lines[i].Substring(index + 1).Trim());
                }
            }
            throw new InvalidDataException("no " + key + "= line in " + path);
        }
    }
}
