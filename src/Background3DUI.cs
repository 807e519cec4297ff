/*
 * Shows or hides the PanelBg and playerPanel children in response to the global SHOWBACKGROUND_3D
 * and HIDEBACKGROUND_3D events. It registers in Awake and unregisters in OnDestroy, so the
 * handlers last as long as the object.
 */
using UnityEngine;

public class Background3DUI : MonoBehaviour
{
    private GameObject bgGo = null;
    private GameObject playerGo = null;
    private void Awake()
    {
        bgGo = transform.Find("PanelBg").gameObject;
        playerGo = transform.Find("playerPanel").gameObject;
        vp_GlobalEvent.Register(EventName.SHOWBACKGROUND_3D, OnShow);
        vp_GlobalEvent.Register(EventName.HIDEBACKGROUND_3D, OnHide);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SHOWBACKGROUND_3D, OnShow);
        vp_GlobalEvent.Unregister(EventName.HIDEBACKGROUND_3D, OnHide);
    }

    /// <summary>
    /// SetActive is called only when activeInHierarchy differs from the wanted state, so a child
    /// hidden only by an inactive parent still gets set active.
    /// </summary>
    private void OnShow()
    {
        if (!bgGo.activeInHierarchy)
        {
            bgGo.SetActive(true);
        }
        if (!playerGo.activeInHierarchy)
        {
            playerGo.SetActive(true);
        }
    }
    private void OnHide()
    {
        if (bgGo.activeInHierarchy)
        {
            bgGo.SetActive(false);
        }
        if (playerGo.activeInHierarchy)
        {
            playerGo.SetActive(false);
        }
    }
}
