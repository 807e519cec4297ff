/*
 * Flashes a boss's skinned mesh when it is hit. A BOSS_HURT event sets the material's _HitFlg to
 * 0.7, and Update restores it to 1 once more than 0.1 s has passed without a further hit.
 */
using UnityEngine;

public class BossDamageEffect : MonoBehaviour {

    public SkinnedMeshRenderer m_renderer;
    private bool m_bModifyParam = false;
    private float m_fBeginTime;
    private float m_fModifyLastTime = 0.1f;

    static readonly int s_hitflg = Shader.PropertyToID("_HitFlg");

	void Awake()
	{
		vp_TargetEvent.Register(this.gameObject, EventName.BOSS_HURT, OpenModifyParam);
	}

	void OnDestroy()
	{
		vp_TargetEvent.Unregister(this.gameObject, EventName.BOSS_HURT, OpenModifyParam);
	}

    void Update()
    {
		UpdateModify();
    }

    // hit event
    public void OpenModifyParam()
    {
        // The start time is refreshed before the early return, so hits during a flash extend it.
        // With hits at 0.00 and 0.08 s, the flash ends after 0.18 s.
        m_fBeginTime = Time.time;
        if (m_bModifyParam)
            return;
        if (m_renderer != null)
            m_renderer.material.SetFloat(s_hitflg, 0.7f);

        m_bModifyParam = true; 
    }

    private void CloseModify()
    {
        m_bModifyParam = false;

        if (m_renderer != null)
            m_renderer.material.SetFloat(s_hitflg, 1);
    }

    private void UpdateModify()
    {
        if (!m_bModifyParam)
            return;

        float f = (Time.time - m_fBeginTime) / m_fModifyLastTime;
        if (f > 1.0f)
        {
            CloseModify();
        }
    }
}
