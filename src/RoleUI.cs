/*
 * While enabled, it listens for MAINMENUBACK aimed at this transform. When that arrives, it sends
 * EXITEQUIPMODEL and then calls MainFunc.back.
 */
using UnityEngine;

public class RoleUI : MonoBehaviour
{
    void OnEnable()
    {
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, OnBackMain);
    }

    void OnBackMain()
    {
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
        MainFunc.back();
    }
}
