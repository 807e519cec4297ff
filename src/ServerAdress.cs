using System;
using UnityEngine;

/// <summary>
/// Addresses of the game's servers, all on the host and port of the setting Resources/server.txt
/// ("host=..." and "port=..." lines), which points at this machine. Each address ends in '/', as
/// HttpUtility joins the relative path to it without a separator.
/// </summary>
public class ServerAdress
{
    /// <summary>Root of the server, shown in the debug label.</summary>
    public static readonly string AllAddress = ReadAllAddress();

    /// <summary>Protobuf commands go to this address + "fps".</summary>
    public static readonly string PVPAddress = AllAddress;

    /// <summary>Answers the current time as whole seconds since the Unix epoch, in plain text.</summary>
    public static readonly string TimeServerAddress = AllAddress + "time";

    /// <summary>Endless-mode ranking requests go to this address + their path.</summary>
    public static readonly string EndlessMarchAddress = AllAddress;

    private static string ReadAllAddress()
    {
        TextAsset setting = Resources.Load("server") as TextAsset;
        if (setting == null)
        {
            Debug.LogError("Resources/server.txt is missing: no server address");
            return string.Empty;
        }
        string host = string.Empty;
        string port = string.Empty;
        string[] lines = setting.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            int index = lines[i].IndexOf('=');
            if (index < 0)
            {
                continue;
            }
            string key = lines[i].Substring(0, index).Trim();
            string value = lines[i].Substring(index + 1).Trim();
            if (key == "host")
            {
                host = value;
            }
            else if (key == "port")
            {
                port = value;
            }
        }
        return string.Format("http://{0}:{1}/", host, port);
    }
}
