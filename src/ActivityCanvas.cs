using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The activity centre (PreLoadUI/ActivityCanvas, opened by MainUiControl.OpenActCenter): each
/// open activity of UDActMgr shows on the page of its mode (the child "Mode" + mode, an
/// ActModeTwo/Three/Ten/Twelve page), refreshed each time the centre opens; CloseButton hides it.
/// </summary>
public class ActivityCanvas : MonoBehaviour
{
    void Awake()
    {
        transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(() => gameObject.SetActive(false));
    }

    void OnEnable()
    {
        foreach (UDAct act in UDActMgr.Instance.m_openActList)
        {
            foreach (Transform page in transform)
            {
                if (page.name == "Mode" + act.m_mode)
                {
                    page.gameObject.SetActive(true);
                    page.gameObject.SendMessage("Refresh", act);
                }
            }
        }
    }
}
