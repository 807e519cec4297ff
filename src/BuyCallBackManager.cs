using UnityEngine;

/// <summary>
/// Receives the Android pay SDK's answers: the SDK sends the object "BuyCallBackManager" the
/// message PayCallBack with "id|result|price|payMethod|returnCode", which is handed to
/// SdkManager.BuyCallBack. m_isOpenMoneyActivity tells that the money activity is open (set by the
/// main menu).
/// </summary>
public class BuyCallBackManager : MonoBehaviour
{
    public static bool m_isOpenMoneyActivity = false;

    private static BuyCallBackManager m_instance;

    /// <summary>
    /// One receiver lives through the scene loads; a second one from a later scene is removed.
    /// </summary>
    void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PayCallBack(string _msg)
    {
        if (string.IsNullOrEmpty(_msg))
        {
            return;
        }
        string[] parts = _msg.Split('|');
        string id = parts.Length > 0 ? parts[0] : string.Empty;
        string result = parts.Length > 1 ? parts[1] : string.Empty;
        string price = parts.Length > 2 ? parts[2] : string.Empty;
        string payMethod = parts.Length > 3 ? parts[3] : string.Empty;
        string returnCode = parts.Length > 4 ? parts[4] : string.Empty;
        SdkManager.GetInstance().BuyCallBack(id, result, price, payMethod, returnCode);
    }
}
