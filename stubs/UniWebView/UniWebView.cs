// Stand-in for UniWebView (the in-app web view) and its message, orientation and edge-insets types: no browser; keeps the url and reports a finished load on the frame after Load.
using UnityEngine;

public enum UniWebViewOrientation
{
}

public struct UniWebViewMessage
{
}

public class UniWebViewEdgeInsets
{
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
    public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event ReceivedMessageDelegate OnReceivedMessage;
    public event LoadCompleteDelegate OnLoadComplete;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;
    public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

    public string url;

    private bool m_loading;

    public void Load()
    {
        m_loading = true;
    }

    public void Show()
    {
        Debug.Log("UniWebView: show " + url);
    }

    private void Update()
    {
        if (!m_loading)
        {
            return;
        }
        m_loading = false;
        Debug.Log("UniWebView: loaded " + url);
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, true, null);
        }
    }
}
