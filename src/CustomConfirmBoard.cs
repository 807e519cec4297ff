/*
 * A confirmation dialog. GetData fills in the message and id, Confirm broadcasts CUSTOM_CONFIRM
 * with that id, and Cancel only destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomConfirmBoard : MonoBehaviour
{
    private Text m_text;
    private Button m_confirmButton;
    private Button m_cancelButton;
    private int m_id;

    private void Awake()
    {
        m_text = transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>();
        m_confirmButton = transform.Find("CurUi/PanelBg/shopSuccess/Comfrim").GetComponent<Button>();
        m_cancelButton = transform.Find("CurUi/PanelBg/shopSuccess/Cancel").GetComponent<Button>();
    }

    /// <summary>
    /// Both handlers use DestroyImmediate, so the object is gone before the click returns.
    /// OnDisable removes the listeners, so enabling the dialog again does not duplicate them.
    /// </summary>
    private void OnEnable()
    {
        m_confirmButton.onClick.AddListener(() => {
            vp_GlobalEvent<int>.Send(EventName.CUSTOM_CONFIRM, m_id);
            DestroyImmediate(gameObject);
        });
        m_cancelButton.onClick.AddListener(()=> {
            DestroyImmediate(gameObject);
        });

    }

    private void OnDisable()
    {
        m_confirmButton.onClick.RemoveAllListeners();
        m_cancelButton.onClick.RemoveAllListeners();
        
    }

    /// <summary>
    /// This must run before Confirm is clicked; otherwise the id sent is 0.
    /// </summary>
    public void GetData(string _des,int _id)
    {
        m_text.text = _des;
        m_id = _id;
    }

}
