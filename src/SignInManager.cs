using System;
using BestHTTP;

/// <summary>
/// Daily sign-in state (kept by SaveManager.saveSignInDate/loadSignInDate): date of the last
/// sign-in, days signed in a row, whether today is signed (1) and the gifts of days 2, 3 and 7
/// already given (1).
/// </summary>
public class SignInManager
{
    public static int m_lastYear;
    public static int m_lastMonth;
    public static int m_lastDay;
    public static int m_signDay;
    public static int m_isSignDay;
    public static int m_isDay2HaveWpn;
    public static int m_isDay7HaveWpn;
    public static int m_isDay3HaveModel;

    /// <summary>
    /// Takes today's date from the time server's answer (seconds since 1970): a new day makes
    /// today unsigned; a day missed restarts the row of days.
    /// </summary>
    public static void setSignState(HTTPResponse response)
    {
        string text = response.DataAsText;
        long seconds;
        if (string.IsNullOrEmpty(text) || !long.TryParse(text.Trim(), out seconds))
        {
            return;
        }
        DateTime today = HttpUtility.StrToDateTime(seconds.ToString()).Date;
        SaveManager.Instance.loadSignInDate();
        if (m_lastYear > 0)
        {
            DateTime last = new DateTime(m_lastYear, m_lastMonth, m_lastDay);
            int days = (today - last).Days;
            if (days >= 1)
            {
                m_isSignDay = 0;
            }
            if (days > 1)
            {
                m_signDay = 0;
            }
        }
        SaveManager.Instance.saveSignInDate();
        vp_GlobalEvent.Send(EventName.CHANGE_SIGN_TIPS);
        vp_GlobalEvent.Send(EventName.UPDATE_SIGNIN_IMG);
    }
}
