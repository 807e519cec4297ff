/*
 * Runs a close-up guide step. On enable it stores the player's game state, switches it to E_God,
 * and hands the target named by m_actionCloseName to CloseUpManagerNew, which zooms the camera in
 * and out. If the name is not found in the scene, "Grenade" and "WeakSpotUI" fall back to the
 * first grenade or weak spot from GuideSystem. A weak spot also gets a marker placed in the world.
 * End removes that marker, restores the stored state and then runs the base teardown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ActionCloseUpGuide : ActionBase
{
    /// <summary>
    /// Game state from before the close-up, written back by resumePlayerState.
    /// </summary>
    public GameDefine.E_GameState m_gameState;
    GameObject _weakSpot;

    public void Begin(int step)
    {
        m_step = step;
        init();
        EnableGuide();
        base.Begin(step);
    }

    public new void init()
    {
        base.init();
    }

    public new void EnableGuide()
    {
        base.EnableGuide();
        setPlayerGod();
        m_closeUp.gameObject.SetActive(true);
        m_closeUp.GetComponent<CloseUpManagerNew>().StartCloseUp(getCloseUpObj());
    }
    public new void DisableGuide()
    {
        base.DisableGuide();
    }
    public new void HideGuide()
    {
        base.HideGuide();
    }
    public Transform getCloseUpObj()
    {
        GameObject target = GameObject.Find(m_actionCloseName);
        if (target == null)
        {
            if (m_actionCloseName == "Grenade")
            {
                target = GuideSystem.Instance().GetFirstGrenade();
                return target.transform;
            }
            else if(m_actionCloseName == "WeakSpotUI")
            {
                target = GuideSystem.Instance().GetFirstWeakSpot();
                CreateWeakSpotInWorldSpace(target.transform.position);
                return target.transform; 
            }
            else
            {
                Debug.LogError("obj is null = " + m_actionCloseName);
            }
        }
        return target.transform;
    }
    /// <summary>
    /// Hides ActionBase.End with new, so this version runs only through a reference of this type;
    /// GuideAction casts to it before calling End.
    /// </summary>
    public new void End()
    {
        RemoveWeakSpotInWorldSpace();
        resumePlayerState();
        base.End();
    }

    public void setPlayerGod()
    {
        m_gameState = PlayerDataManager.GetInstance().m_gameState;
        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
    }
    public void resumePlayerState()
    {
        // CloseUpManagerNew sets E_GamePlay when its zoom-out finishes; End then replaces that
        // with the state saved here.
        PlayerDataManager.GetInstance().m_gameState = m_gameState;
    }

    void CreateWeakSpotInWorldSpace(Vector3 pos)
    {
        _weakSpot = ResoucesLoading.Instance.Instantiate(ResoucesLoading.WEAK_SPOT, Vector3.zero, Quaternion.identity);
        _weakSpot.SetActive(true);
        // The marker's scale grows with its distance from the camera: at 100 units it is scaled to
        // 0.05 on x and y.
        float dist = Mathf.Abs(Vector3.Distance(pos, Camera.main.transform.position));
        _weakSpot.transform.localScale = new Vector3(dist / 2000, dist / 2000, 1);
        _weakSpot.transform.position = pos;
        Vector3 dir = (Camera.main.transform.position - pos).normalized;
        // The marker is moved one unit along the direction toward the camera, and then LookAt
        // turns it to face the camera.
        _weakSpot.transform.Translate(dir);
        _weakSpot.transform.LookAt(Camera.main.transform.position);
    }

    void RemoveWeakSpotInWorldSpace()
    {
        if (_weakSpot != null)
        {
            // The marker is deactivated and the reference dropped; it is not destroyed here.
            _weakSpot.SetActive(false);
            _weakSpot = null;
        }
    }
}
