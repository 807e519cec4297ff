/// <summary>
/// 所有在Unity的 PlayerPrefs 中默认需要保存的数据存储和读取，
/// 请使用DefaultSave 单例（默认单例）
/// </summary>
public class DefaultSave
{
    /// <summary>
    /// Capacity handed to the key builder when the single instance is constructed.
    /// </summary>
    private readonly int _MAX_SIZE = 50;
    /// <summary>
    /// Key being composed by AppendKey; it is shared by every caller because all access goes
    /// through the one instance.
    /// </summary>
    private Base.NonAllocStringBuilder key;

    private static DefaultSave mInstance;
    private DefaultSave()
    {
        key = new Base.NonAllocStringBuilder(_MAX_SIZE);
    }
    /// <summary>
    /// Every read of Inst clears the key, so each chain must start here:
    /// DefaultSave.Inst.AppendKey("lv").AppendKey(3).SaveInt(5) writes 5 under the key built from
    /// "lv" and 3, while a kept reference that is appended to again extends the previous key
    /// instead.
    /// </summary>
    public static DefaultSave Inst
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new DefaultSave();
            }
            mInstance.key.Clear();
            return mInstance;
        }
    }
    public DefaultSave AppendKey(string str)
    {
        key.Append(str);
        // Returning this lets several AppendKey calls and a final save, get or delete be chained
        // on one line.
        return this;
    }
    public DefaultSave AppendKey(int val)
    {
        key.Append(val);
        return this;
    }
    public bool Delete()
    {
        // Returns true only when the composed key existed and was removed, false when nothing was
        // stored under it.
        if (UnityEngine.PlayerPrefs.HasKey(key.GetStringNonAlloc()))
        {
            UnityEngine.PlayerPrefs.DeleteKey(key.GetStringNonAlloc());
            return true;
        }
        return false;
    }
    public void SaveInt(int data)
    {
        UnityEngine.PlayerPrefs.SetInt(key.GetStringNonAlloc(), data);
    }
    public void SaveFloat(float data)
    {
        UnityEngine.PlayerPrefs.SetFloat(key.GetStringNonAlloc(), data);
    }
    public void SaveString(string data)
    {
        UnityEngine.PlayerPrefs.SetString(key.GetStringNonAlloc(), data);
    }
    public int GetInt(int defaultData = 0)
    {
        if (UnityEngine.PlayerPrefs.HasKey(key.GetStringNonAlloc()))
        {
            return UnityEngine.PlayerPrefs.GetInt(key.GetStringNonAlloc());
        }
        else
        {
            // When nothing is stored under the non-alloc key, the string from GetString() is
            // tried; a value found there is copied to the non-alloc key and deleted from the
            // other, so it moves once and later reads take the first branch.
            string givenKey = key.GetString();
            if (UnityEngine.PlayerPrefs.HasKey(givenKey))
            {
                int tempData = UnityEngine.PlayerPrefs.GetInt(givenKey);
                UnityEngine.PlayerPrefs.SetInt(key.GetStringNonAlloc(), tempData);
                UnityEngine.PlayerPrefs.DeleteKey(givenKey);
                return tempData;
            }            
        }
        // Reached when neither key form is present, so GetInt() with no argument returns 0.
        return defaultData;
    }
    public string GetString(string defaultData = null)
    {
        if (UnityEngine.PlayerPrefs.HasKey(key.GetStringNonAlloc()))
        {
            return UnityEngine.PlayerPrefs.GetString(key.GetStringNonAlloc());
        }
        else
        {
            // Same lookup-then-move fallback as GetInt, for string values.
            string givenKey = key.GetString();
            if (UnityEngine.PlayerPrefs.HasKey(givenKey))
            {
                string tempData = UnityEngine.PlayerPrefs.GetString(givenKey);
                UnityEngine.PlayerPrefs.SetString(key.GetStringNonAlloc(), tempData);
                UnityEngine.PlayerPrefs.DeleteKey(givenKey);
                return tempData;
            }
        }
        // With no argument, a missing key yields null.
        return defaultData;
    }
    public float GetFloat(float defaultData = 0f)
    {
        if (UnityEngine.PlayerPrefs.HasKey(key.GetStringNonAlloc()))
        {
            return UnityEngine.PlayerPrefs.GetFloat(key.GetStringNonAlloc());
        }
        else
        {
            // Same lookup-then-move fallback as GetInt, for float values.
            string givenKey = key.GetString();
            if (UnityEngine.PlayerPrefs.HasKey(givenKey))
            {
                float tempData = UnityEngine.PlayerPrefs.GetFloat(givenKey);
                UnityEngine.PlayerPrefs.SetFloat(key.GetStringNonAlloc(), tempData);
                UnityEngine.PlayerPrefs.DeleteKey(givenKey);
                return tempData;
            }
        }
        return defaultData;
    }
}
