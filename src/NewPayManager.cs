using UnityEngine;

/// <summary>
/// The payment route of this build: the channel's SDK unless the Android activity names another
/// route (request "getpaytype": the EN_PAYMENT number). UseNewUI is set while the new-style gift
/// board is shown.
/// </summary>
public class NewPayManager
{
    private static NewPayManager m_instance;

    public bool UseNewUI;

    private bool m_isRead;
    private EN_PAYMENT m_payment = EN_PAYMENT.SDK;

    public static NewPayManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new NewPayManager();
            }
            return m_instance;
        }
    }

    public EN_PAYMENT GetSdkName()
    {
        if (!m_isRead)
        {
            m_isRead = true;
            if (Application.platform == RuntimePlatform.Android && GlobalData.Instance.jaro != null)
            {
                int payType;
                string answer = GlobalData.Instance.jaro.Call<string>("request", "getpaytype");
                if (int.TryParse(answer, out payType) && System.Enum.IsDefined(typeof(EN_PAYMENT), payType))
                {
                    m_payment = (EN_PAYMENT)payType;
                }
            }
        }
        return m_payment;
    }
}
