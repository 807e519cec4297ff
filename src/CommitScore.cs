/*
 * Two button handlers that destroy the parent object; Commit first asks PVP_RankManager to resend
 * its HTTP request.
 */
using UnityEngine;
using bj;
using Network;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


public class CommitScore : MonoBehaviour {
    public void Close()
    {
        Destroy(transform.parent.gameObject);
    }

    public void Commit()
    {
        PVP_RankManager.Instance.ReHttpRequest();

        Destroy(transform.parent.gameObject);
    }
}
