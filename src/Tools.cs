/*
 * Static helpers that map the -1 sentinel to 0, format float percentages and sums through decimal,
 * scale a background against a 1280×720 reference and produce an MD5 hex digest.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public static class Tools
{
    public const int m_none = -1;
    public const float m_width = 1280f;
    public const float m_height = 720f;
    /// <summary>
    /// Maps -1, the "none" value, to 0 and passes any other value through unchanged.
    /// </summary>
    public static int getEffectiveValue(int value)
    {
        if (value == m_none)
            return 0;
        return value;
    }

    public static string getPercentToFloat(float value)
    {
        // Going through decimal avoids float noise: 0.15 gives "15%". The format drops trailing
        // fraction zeros, so "20.00" becomes "20".
        return ((decimal)value * new decimal(100)).ToString("0.############################") + "%";
    }

    public static string GetTwoValueAdd(float arg0, float arg1)
    {
        // The format drops only trailing fraction zeros: 10 + 10 gives "20".
        return ((decimal)arg0 + (decimal)arg1).ToString("0.############################");
    }

    /// <summary>
    /// 适屏幕分辨率
    /// </summary>
    /// <param name="bg"></param>
    public static void setFitBGScale(Transform bg)
    {
        float xScale = Screen.width / m_width;
        float yScale = Screen.height / m_height;
        // The larger ratio is used so the background covers the whole screen. At 2400×1080, x is
        // 1.875 and y is 1.5, so 1.875 is applied and the extra height extends off-screen.
        if (xScale > yScale)
        {
            bg.localScale = new Vector3(xScale, xScale, xScale);
        }
        else
        {
            bg.localScale = new Vector3(yScale, yScale, yScale);
        }
    }
    
  
    public static string md5(string source)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] bytes = Encoding.UTF8.GetBytes(source);
        byte[] data = md5.ComputeHash(bytes, 0, bytes.Length);
        md5.Clear();
        string result = "";
        for (int i = 0; i < data.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, padded so 10 gives "0a"; the 16 bytes
            // make 32 characters.
            result += Convert.ToString(data[i], 16).PadLeft(2, '0');
        }
        result = result.PadLeft(32, '0');
        return result;
    }
}
