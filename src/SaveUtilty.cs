/*
 * Stores arrays and Vector3 values in PlayerPrefs as single strings: numbers and bools joined with
 * '|', strings joined with a chosen separator that defaults to a newline. Setters return false for
 * an empty array or when PlayerPrefs.SetString throws, logging the exception. Getters split the
 * stored text and convert each piece with Convert, returning an empty array when the key is
 * absent. Overloads taking defaultValue and defaultSize build a filled array instead when the key
 * is absent. Vector3 goes through the float array form.
 */
using UnityEngine;
using System.Text;
using System;

/// <summary>
/// 数据保存工具，使用Unity的 PlayerPrefers
/// </summary>
public static class SaveUtilty
{
    #region Vector3

    public static bool SetVector3(string key, Vector3 vector)
    {
        // Saved as three floats, "x|y|z".
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floats = GetFloatArray(key);
        // A missing key gives an empty array and so Vector3.zero, as does a stored array shorter
        // than three; entries beyond the third are ignored.
        if (floats.Length < 3)
        {
            return Vector3.zero;
        }
        else
        {
            return new Vector3(floats[0], floats[1], floats[2]);
        }
    }
    #endregion

    #region BoolArray

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        if (boolArray.Length == 0)
        {
            return false;
        }

        StringBuilder sb = new StringBuilder();
        // The loop stops one short and the last element is appended alone, so no trailing
        // separator is written: {true,false} gives "True|False".
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            sb.Append(boolArray[i]).Append("|");
        }

        sb.Append(boolArray[boolArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
        }
        catch (Exception e)
        {

            Debugger.Log(e);
            return false;
        }
        return true;
    }

    public static bool[] GetBoolArray(string key)
    {

        if (PlayerPrefs.HasKey(key))
        {
            // "|"[0] is the char '|'; Convert.ToBoolean accepts "True" or "False" in any case and
            // throws FormatException for other text, which is not caught here.
            string[] keys = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] boolArray = new bool[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                boolArray[i] = Convert.ToBoolean(keys[i]);
            }
            return boolArray;
        }
        return new bool[0];
    }

    /// <summary>
    /// A stored value wins even when its length differs from defaultSize; a negative defaultSize
    /// makes the array allocation throw.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }

        bool[] defaultArray = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            defaultArray[i] = defaultValue;
        }
        return defaultArray;
    }

    #endregion

    #region IntArray
    /// <summary>
    /// 保存整形数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="intArray"></param>
    /// <returns></returns>
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            return false;
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            sb.Append(intArray[i]).Append("|");
        }

        sb.Append(intArray[intArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
        }
        catch (Exception e)
        {
            Debugger.Log(e);
            return false;
        }

        return true;
    }
    /// <summary>
    /// 获取整形数组，若不存在则会返回空数组
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            int[] vals;
            string[] keys = PlayerPrefs.GetString(key).Split("|"[0]);
            vals = new int[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                // Convert.ToInt32 uses the current culture and throws on non-numeric or
                // out-of-range pieces.
                vals[i] = Convert.ToInt32(keys[i]);
            }

            return vals;
        }
        else
        {
            return new int[0];
        }
    }
    /// <summary>
    /// 获取整形数组，若不存在则会返回默认数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <param name="defaultSize"></param>
    /// <returns></returns>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        // A stored value is returned as-is whatever its length; the default array is built only
        // when the key is absent.
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }

        int[] defaultArray = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            defaultArray[i] = defaultValue;
        }

        return defaultArray;
    }
    #endregion

    #region FloatArray
    /// <summary>
    /// 保存浮点数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="floatArray"></param>
    /// <returns></returns>
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            return false;
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            // Append(float) formats with the current culture and Convert.ToSingle parses with it,
            // so values round-trip when saved and read under the same culture: 1.5 may be stored
            // as "1.5" or "1,5".
            sb.Append(floatArray[i]).Append("|");
        }

        sb.Append(floatArray[floatArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, sb.ToString());
        }
        catch (Exception e)
        {
            Debugger.Log(e);
            return false;
        }

        return true;
    }
    /// <summary>
    /// 获取浮点数组
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            float[] vals;
            string[] keys = PlayerPrefs.GetString(key).Split("|"[0]);
            vals = new float[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                // Throws on a piece that is not a number in the current culture.
                vals[i] = Convert.ToSingle(keys[i]);
            }

            return vals;
        }
        else
        {
            return new float[0];
        }
    }
    /// <summary>
    /// 获取浮点数组，若不存在则会返回默认数组
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <param name="defaultSize"></param>
    /// <returns></returns>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }

        float[] defaultArray = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            defaultArray[i] = defaultValue;
        }

        return defaultArray;
    }

    #endregion

    #region StringArray
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            return false;
        }
        try
        {
            // Null elements become empty strings in String.Join, and an element containing the
            // separator splits into extra elements when read back.
            PlayerPrefs.SetString(key, String.Join(separator.ToString(), stringArray));
        }
        catch (Exception e)
        {
            Debugger.Log(e);
            return false;
        }
        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Uses a newline as the separator, matching the single-argument GetStringArray.
        if (!SetStringArray(key, "\n"[0], stringArray))
        {
            return false;
        }
        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // The same separator used when saving must be given here.
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        }
        else
        {
            return new string[0];
        }
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // When the key exists, its split contents are returned regardless of defaultSize.
            return PlayerPrefs.GetString(key).Split(separator);
        }

        string[] defaultArray = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            defaultArray[i] = defaultValue;
        }

        return defaultArray;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // Newline-separated counterpart of the overload above.
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }

    #endregion
}
