/*
 * Shows a web page in a UniWebView placed over a dialog background, with an OK button that closes
 * the whole board. Awake adds the web view, starts loading and hooks its events, then finds the OK
 * button and the content background. The view is shown only once loading succeeds, and its insets
 * are computed so it fills the content background's rectangle centered on screen. The OK listener
 * is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestBoard : MonoBehaviour {

    Button m_okButton;
    private UniWebView m_webView;
    private RectTransform m_contentbg;

    void Awake()
    {
        Transform tf = transform;
        m_webView = tf.gameObject.AddComponent<UniWebView>(); // Add UniWebView to your game object.
        m_webView.url = "http://www.dwz.cn/3NF556";

        m_webView.Load();
        m_webView.OnReceivedMessage += OnReceivedMessage; // Adding a OnReceivedMessage event.
        m_webView.OnLoadComplete += OnLoadComplete; // Adding a OnLoadComplete event.
        m_webView.OnWebViewShouldClose += OnWebViewShouldClose;
        m_webView.InsetsForScreenOreitation += InsetsForScreenOreitation;

        m_okButton = transform.Find("CurUi/PanelBg/shopSuccess/shopSure").GetComponent<Button>();
        m_contentbg = (RectTransform)transform.Find("CurUi/PanelBg/shopSuccess/contentbg");
    }

    void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        if (success)
        {
            // A failed load never shows the view, so the board stays with only its own UI.
            webView.Show();
        }
    }

    bool OnWebViewShouldClose(UniWebView webView)
    {
        // Only this board's own view is released; a close request for any other view is refused.
        if (webView == m_webView)
        {
            m_webView = null;
            return true;
        }
        return false;
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
    {
        // Half the screen minus half the content size gives equal margins, centering the view on
        // it; for example, a screen height of 1080 and a content height of 600 give 540 - 300 =
        // 240 for top and bottom.
        int top = (int)(Screen.height / 2 - (m_contentbg.rect.height / 2));
        int left = (int)(Screen.width / 2 - (m_contentbg.rect.width / 2));
        int bottom = (int)(Screen.height / 2 - (m_contentbg.rect.height / 2));
        int right = (int)(Screen.width / 2 - (m_contentbg.rect.width / 2));
        return new UniWebViewEdgeInsets(top, left, bottom, right);
    }

    void OnEnable()
    {
        // Awake runs before the first OnEnable, so m_okButton is already found here.
        m_okButton.onClick.AddListener(closeWin);
    }

    void OnDisable()
    {
        // Removes every listener on the button, not only closeWin, so a re-enable adds exactly one
        // again.
        m_okButton.onClick.RemoveAllListeners();
    }

    void closeWin()
    {
        // Destroys the whole board object, including the UniWebView component added in Awake.
        Destroy(gameObject);
    }
}
