/*
 * Listens for COLLECTITEMEFFECTCREATE and, while the object is active and enabled, spawns the 3D
 * collect effect 1.5 units along the object's up axis. It then finds a ground point, passes it
 * with the count to the effect and calls the effect's Init.
 */
using UnityEngine;

public class TicketTarget : MonoBehaviour
{
	private Vector3 m_ground = Vector3.zero;
	// Use this for initialization
	void Awake () 
	{
        vp_TargetEvent<int>.Register(gameObject, EventName.COLLECTITEMEFFECTCREATE, TicketEffectCreate);
	}

    void OnDestroy()
    {
        vp_TargetEvent<int>.Unregister(gameObject, EventName.COLLECTITEMEFFECTCREATE, TicketEffectCreate);
    }

    
	public virtual void TicketEffectCreate(int _num)
	{
        if (!gameObject || !enabled || !gameObject.activeSelf)
			return;
        Create(_num);
	}

    private void Create(int _num)
    {
        string resPath = active_collect_local.Instance().getById(SaveManager.Instance.GetCollectDropID().ToString(), "effect_id_3D");
        GameObject effect = ResoucesLoading.Instance.Instantiate(resPath, gameObject.transform.position + gameObject.transform.up * 1.5f, gameObject.transform.rotation);
        // m_ground is only set by Recursive, which runs just before the send.
        Recursive(gameObject);
        vp_TargetEvent<int,Vector3>.Send(effect, EventName.SETCOLLECTDATA,_num,m_ground, vp_TargetEventOptions.DontRequireReceiver);
        TicketEffectIn3D ttt = effect.GetComponent<TicketEffectIn3D>();
        ttt.Init();
    }

    /// <summary>
    /// Searches the hierarchy depth-first for "Bip001 Footsteps". The break ends only the current
    /// level, so a match in a later subtree overwrites an earlier one. With no match, m_ground
    /// keeps its last value.
    /// </summary>
    private void Recursive(GameObject parentGameObject)
    {
        foreach (Transform trans in parentGameObject.transform)
        {
            if (trans.name == "Bip001 Footsteps")
            {
                m_ground = trans.position;
                break;
            }
            Recursive(trans.gameObject);
        }
    }
}
