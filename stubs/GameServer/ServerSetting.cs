// Stand-in for the game's server: reads its settings, the port from the game's setting
// Resources/server.txt and the running activities from activities.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using bj;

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

        private static string ActivitiesPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "activities.txt"); }
        }

        /// <summary>The value of key in activities.txt beside the program.</summary>
        public static int ReadActivity(string key)
        {
            return Read(ActivitiesPath, key);
        }

        /// <summary>The goods of key in activities.txt: "type:id:num" entries split by ','.</summary>
        public static List<GoodsInfo> ReadRewards(string key)
        {
            List<GoodsInfo> goods = new List<GoodsInfo>();
            foreach (string entry in ReadText(ActivitiesPath, key).Split(','))
            {
                string[] parts = entry.Split(':');
                GoodsInfo info = new GoodsInfo();
                info.type = int.Parse(parts[0]);
                info.id = int.Parse(parts[1]);
                info.num = int.Parse(parts[2]);
                goods.Add(info);
            }
            return goods;
        }

        private static int Read(string path, string key)
        {
            return int.Parse(ReadText(path, key));
        }

        private static string ReadText(string path, string key)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                int index = lines[i].IndexOf('=');
                if (index > 0 && lines[i].Substring(0, index).Trim() == key)
                {
                    return lines[i].Substring(index + 1).Trim();
                }
            }
            throw new InvalidDataException("no " + key + "= line in " + path);
        }
    }
}
