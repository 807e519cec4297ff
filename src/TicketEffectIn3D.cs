/*
 * World-space stage of the collect effect, which receives a count and a ground point through
 * SETCOLLECTDATA. Init shows the object and plays a drop sound. At 0.8 seconds it spawns the 2D
 * effect over the UI, and at 1.3 seconds it returns itself to ResoucesLoading.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TicketEffectIn3D : MonoBehaviour
{
    private GameObject m_gameObject;
	private int m_num;
    private Vector3 m_ground = new Vector3(0, 0, 0);

	// Use this for initialization
	void Awake () 
    {
        m_gameObject = gameObject;
        vp_TargetEvent<int,Vector3>.Register(gameObject, EventName.SETCOLLECTDATA, SetData);
    }

    void OnDestroy()
    {
        vp_TargetEvent<int, Vector3>.Unregister(gameObject, EventName.SETCOLLECTDATA, SetData);  
    }
    
    public void Init()
    {
        m_gameObject.SetActive(true);
        float randomNum = UnityEngine.Random.Range(0f, 100f);
        if (randomNum < 50)
        {
            AudioMusicManager.PlayEffectByID("Gold_Fall_Ground_02", audio);
        }
        else
        {
            AudioMusicManager.PlayEffectByID("Gold_Fall_Ground_01", audio);
        }
        
        TimerUtil.In(0.8f, Play2D);
        TimerUtil.In(1.3f, RemoveSelf);
    }

	#region 数据传递
	void SetData(int _num,Vector3 _ground)
	{
		m_num = _num;
        m_ground = _ground;
	}

    void RemoveSelf()
    {
        ResoucesLoading.Instance.Remove(gameObject.transform);
    }
    void Play2D()
    {
        // The prefab path comes from the effect_id_2D column of active_collect_local, looked up by
        // the current collect drop id.
        string resPath = active_collect_local.Instance().getById(SaveManager.Instance.GetCollectDropID().ToString(), "effect_id_2D");
        GameObject effect = ResoucesLoading.Instance.Instantiate(resPath);
        effect.transform.position = gameObject.transform.position + transform.up * 15f;
        effect.transform.rotation = gameObject.transform.rotation;
        effect.transform.SetParent(BattleUIManager.Instance.GetJoystick().transform);
        effect.transform.localScale = Vector3.one;
        Vector3 playerPos = transform.position;
        // The world position is projected to the screen by the main camera and then back into the
        // joystick camera's space. Setting z to 0 places the effect on the UI plane.
        Vector3 screenPos = Camera.main.camera.WorldToScreenPoint(playerPos);
        Vector3 playerPosInUI = BattleUIManager.Instance.GetJoystickCamera().ScreenToWorldPoint(screenPos);
        playerPosInUI.z = 0;
        effect.transform.position = playerPosInUI;
        // The count is sent before Init because the 2D effect reports it when its tween ends.
        vp_TargetEvent<int>.Send(effect, EventName.SETCOLLECTDATA, m_num, vp_TargetEventOptions.DontRequireReceiver);
        TicketEffectIn2D ttt = effect.GetComponent<TicketEffectIn2D>();
        ttt.Init();
    }
	#endregion
}
