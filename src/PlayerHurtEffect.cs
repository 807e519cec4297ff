/*
 * Pulses a hurt overlay while health is low or for a short window after each PLAYER_HURT event,
 * and clears it otherwise. In vehicle mode it also sends smoke and fire effects from health
 * thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHurtEffect : MonoBehaviour {

	bool isPlayHurt;
	float updateTime;
	Image m_sprite;
	bool m_isShow;
	//一个受伤的过程，只显示一次受伤频闪动画
	bool m_isShowEffect;
	HPProgressUpdate m_progressScript;
	void Awake()
	{
		vp_GlobalEvent.Register(EventName.PLAYER_HURT, ShowEffectSingle);
	}
	// Use this for initialization
	void Start () 
    {
		m_sprite = transform.GetComponent<Image> ();
		m_progressScript = GameObject.Find("hpProgress").GetComponent<HPProgressUpdate>();
	}

    /// <summary>
    /// UI Destroy
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYER_HURT, ShowEffectSingle);
    }

	/// <summary>
	/// Runs every fixed step, so the vehicle events are sent again on each step while the threshold
	/// holds.
	/// </summary>
	void FixedUpdate()
	{
		if (GameModeManager.Instance.IsVehicleMode ()) 
		{
			if (m_progressScript.GetHpPercent () < 66) {
				vp_GlobalEvent<GameDefine.E_VehicleEffectType>.Send (EventName.VEHICLE_EFFECT, GameDefine.E_VehicleEffectType.E_Smoke);

				// Below 33, both smoke and fire are sent.
				if (m_progressScript.GetHpPercent () < 33) {
					vp_GlobalEvent<GameDefine.E_VehicleEffectType>.Send (EventName.VEHICLE_EFFECT, GameDefine.E_VehicleEffectType.E_Fire);
				}
			} else {
				vp_GlobalEvent.Send (EventName.VEHICLE_EFFECT_CLOSE);

			}
		}

		if (m_progressScript.GetHpPercent () < 30 || m_isShowEffect) { //0.3 *max hp
			
			showHurtEffect ();
		} else {
			
			cancelShowEffect ();
			m_sprite.color = new Color (1, 1, 1, 0);
		}
	}

	public void ShowEffectSingle()
	{
		if( m_isShowEffect  == false )
		{
			m_isShowEffect = true;
			m_sprite.color = new Color( 1 , 1 , 1 , 1);
			// The flag clears 0.5 s later. Hurt events that arrive during the window are ignored.
			Invoke("cancelShowEffect",0.5f);
		}
	}

	void cancelShowEffect()
	{
		m_isShowEffect = false;
	}

	void showHurtEffect()
	{
		Color spriteColor = m_sprite.color;
		// The alpha fades 1→0 over 0.25 s, then 0→1. Direction flips only when the alpha is
		// exactly 1 or 0, which Lerp gives once t reaches 1. At a 0.02 s fixed step, each half
		// takes 13 steps.
		if( spriteColor.a == 1.0f)
		{
			m_isShow = false;
			updateTime = 0;
		}
		else if( m_sprite.color.a == 0.0f )
		{
			m_isShow = true;
			updateTime = 0;
		}

		if(!m_isShow )
		{
			updateTime += Time.deltaTime;
			m_sprite.color = new Color(1,1,1,Mathf.Lerp(1.0f, 0.0f, updateTime / 0.25f));
		}else
		{
			updateTime += Time.deltaTime;
			m_sprite.color = new Color(1,1,1,Mathf.Lerp(0.0f, 1.0f, updateTime / 0.25f));
		}
	}
}
