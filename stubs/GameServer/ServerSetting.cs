// Stand-in for the game's server: reads the port from the game's setting Resources/server.txt.
using System;
using System.IO;

namespace GameServer
{
    /// <summary>
    /// The "port=..." line of the setting file that the game's ServerAdress reads too.
    /// </summary>
    public static class ServerSetting
    {
        public static int ReadPort(string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                int index = lines[i].IndexOf('=');
                if (index > 0 && lines[i].Substring(0, index).Trim() == "port")
                {
                    return int.Parse(lines[i].Substring(index + 1).Trim());
                }
            }
            throw new InvalidDataException("no port= line in " + path);
        }
    }
}
