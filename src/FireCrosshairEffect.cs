/*
 * Animates a four-piece crosshair that spreads outward after a shot and drifts back afterwards,
 * plus a hit marker image that appears when an enemy is hit. FireEffect reads the current weapon's
 * fire rate and speeds from player data and opens a timed spread window by setting m_scaleTime.
 * FixedUpdate runs CrosshairScale and CrosshairRecover every physics step, and which one does any
 * work depends on whether Time.time is still before m_scaleTime. Start must run before FireEffect
 * or the first FixedUpdate, because it looks up the child images and the player data. Other code
 * reads the current spread through a global event answered by GetCrossHairDistance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开枪准星效果
/// </summary>
public class FireCrosshairEffect : MonoBehaviour
{

    private GameObject m_fireLeft;            //左边准星图片
    private GameObject m_fireRight;           //右边准星图片
    private GameObject m_fireUp;              //上方准星图片
    private GameObject m_fireDown;            //下方准星图片
    /// <summary>
    /// The rest positions are compared with the images' world positions, so offsets are measured in
    /// world units.
    /// </summary>
    private Vector3 m_fireLeftPos;            //准星图片左边原始位置
    private Vector3 m_fireRightPos;           //准星图片右边原始位置
    private Vector3 m_fireUpPos;              //准星图片上方原始位置
    private Vector3 m_fireDownPos;            //准星图片下方原始位置
    private Vector3 m_sightTempPos;           //临时位置变量
    private PlayerData m_playerData;          //玩家数据
    /// <summary>
    /// End time of the current spread window, in Time.time seconds; it stays 0 until the first
    /// shot, so nothing spreads before then.
    /// </summary>
    private float m_scaleTime;                //准星动画暂时时间（类似计时器）
    /// <summary>
    /// World units per second that each piece moves outward; FireEffect replaces the default with
    /// weapon data.
    /// </summary>
    private float m_fireDistance = 1.2f;       //准星变化的速率
    private float m_recoverDistance = 0.8f;     //准星恢复的速率
    /// <summary>
    /// Length of one spread window in seconds; FireEffect recomputes it from the fire rate.
    /// </summary>
    private float m_fireTime = 0.055f;             //开枪准星动画时间
    private Transform m_crossFireHit;        //命中目标准星转折图片
    private Image m_crossFireHitImg;          //命中目标准星转折图片
    /// <summary>
    /// Rest size of the hit marker in UI units; its growth limit is measured from this width.
    /// </summary>
    private Vector2 m_hitV = new Vector2(56, 56); //命中目标准星转折图片大小
    private Image m_fireCenterSprite;            //开枪准星中心原点图片资源
    
    void Awake()
    {
        // Awake registers and OnDestroy unregisters the same handlers, so global events stop
        // reaching this component once it is destroyed.
        vp_GlobalEventReturn<float>.Register(EventName.GETCROSSHAIRDISTANCE, GetCrossHairDistance);
        vp_GlobalEvent.Register(EventName.PLAYER_GUN_ENEMY, GunFireHand);
    }


    void OnDestroy()
    {
        vp_GlobalEventReturn<float>.Unregister(EventName.GETCROSSHAIRDISTANCE, GetCrossHairDistance);
        vp_GlobalEvent.Unregister(EventName.PLAYER_GUN_ENEMY, GunFireHand);
    }

    /// <summary>
    /// 枪命中敌人时调用
    /// </summary>
    private void GunFireHand()
    {
        // The marker is found in Start, so a hit event that arrives before Start is ignored.
        if (m_crossFireHit == null)
        {
            return;
        }
        // The size is reset only when the marker is hidden, so a second hit during an active
        // window keeps the enlarged size.
        if (!m_crossFireHit.gameObject.activeSelf)
        {
            m_crossFireHitImg.rectTransform.sizeDelta = m_hitV;
            m_crossFireHit.gameObject.SetActive(true);
        }
    }

    // Use this for initialization
	void Start ()
	{
	    // Fetched once; GetMaxDistance and FireEffect read weapon data from this object on every
	    // call.
	    m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);             //玩家数据
	    Transform crossTran = transform.Find("CrosshairImage");              //获取对象准星节点

        m_fireLeft = crossTran.transform.Find("crossFireLeft").gameObject;        //获取左边准星图片
	    m_fireRight = crossTran.transform.Find("crossFireRight").gameObject;      //获取右边准星图片
	    m_fireUp = crossTran.transform.Find("crossFireUp").gameObject;            //获取上方准星图片
	    m_fireDown = crossTran.transform.Find("crossFireDown").gameObject;        //获取下方准星图片
        m_fireCenterSprite = crossTran.transform.Find("crossFireCenter").GetComponent<Image>(); ;
	    // The rest positions are fixed constants and are not read from the scene: left and right
	    // differ only in x, by 0.6, and up and down sit 0.3 above and below x 2.1.
	    m_fireLeftPos = new Vector3(1.8f, 0, -413.6f);            //准星图片左边原始位置
        m_fireRightPos = new Vector3(2.4f, 0, -413.6f);           //准星图片右边原始位置
        m_fireUpPos = new Vector3(2.1f, 0.3f, -413.6f);              //准星图片上方原始位置
        m_fireDownPos = new Vector3(2.1f, -0.3f, -413.6f);            //准星图片下方原始位置
        // A reused buffer that CrosshairRecover writes positions into.
        m_sightTempPos = new Vector3(1f,1f,1f);           //临时位置变量
        

        m_crossFireHit = transform.Find("CrossFireHit");
	    m_crossFireHitImg = m_crossFireHit.GetComponent<Image>();

	}

void FixedUpdate()
{
    CrosshairScale();                   //准星放大
    CrosshairRecover();                 //准星回复
}

/// <summary>
/// 开枪视觉效果
/// </summary>
public void FireEffect()
{
    // Half of one shot interval: a fire rate of 10 gives 1 / 10 / 2 = 0.05 s of spreading per
    // shot.
    m_fireTime = 1f / (float)m_playerData.WeaponData.Weapon_fire_rate / 2;
    m_fireDistance = (float)m_playerData.WeaponData.increase_spped;
    m_recoverDistance = (float)m_playerData.WeaponData.decrease_speed;

    // A new window opens only while the left piece is short of its maximum outward offset. For
    // example, with a limit of 0.3 and the left piece at 1.5 (offset −0.3), shots stop extending
    // the window, so recovery can begin.
    if (m_fireLeft.transform.position.x - m_fireLeftPos.x > -1 * GetMaxDistance())
    {
        // The end time is set, not added to, so rapid shots restart the window from now instead of
        // stacking up.
        m_scaleTime = Time.time + m_fireTime;
    }
}


    /// <summary>
    /// 准星扩大
    /// </summary>
    private void CrosshairScale()
    {
        if (Time.time < m_scaleTime)
        {
            // The centre dot is shown only when its colour is exactly white.
            if (m_fireCenterSprite.color == Color.white)
            {
                m_fireCenterSprite.gameObject.SetActive(true);
            }

            Vector3 pos = new Vector3();
            // Each piece moves deltaTime × m_fireDistance per step while its offset is inside the
            // limit. The test comes before the move, so a piece can pass the limit by one step;
            // for example, a speed of 1.2 and a step of 0.02 move it 0.024.
            if (m_fireLeft.transform.position.x - m_fireLeftPos.x > -1f*GetMaxDistance())
            {
                pos.Set(m_fireLeft.transform.position.x - Time.deltaTime * m_fireDistance, m_fireLeft.transform.position.y, m_fireLeft.transform.position.z);
                m_fireLeft.transform.position = pos;        //使左图片变化（左）
            }
            if (m_fireRight.transform.position.x - m_fireRightPos.x < GetMaxDistance())
            {
                pos.Set(m_fireRight.transform.position.x + Time.deltaTime * m_fireDistance, m_fireRight.transform.position.y, m_fireRight.transform.position.z);
                m_fireRight.transform.position = pos;        //使右图片变化（右）
            }
            if (m_fireUp.transform.position.y - m_fireUpPos.y < GetMaxDistance())
            {
                pos.Set(m_fireUp.transform.position.x, m_fireUp.transform.position.y + Time.deltaTime * this.m_fireDistance, m_fireUp.transform.position.z);
                m_fireUp.transform.position = pos;        //使上图片变化（上）
            }
            if (m_fireDown.transform.position.y - m_fireDownPos.y > -1f * GetMaxDistance())
            {
                pos.Set(m_fireDown.transform.position.x, m_fireDown.transform.position.y - Time.deltaTime * this.m_fireDistance, m_fireDown.transform.position.z);
                m_fireDown.transform.position = pos;        //使下图片变化（下）
            }
            // The marker limit turns the world spread into UI units with ×100, doubled for both
            // sides: a limit of 0.3 allows widths up to 56 + 60 = 116. Growth uses ×200, which
            // keeps it in step with the two-sided ×100 scale.
            if (m_crossFireHitImg.rectTransform.sizeDelta.x < m_hitV.x + GetMaxDistance() * 2 * 100)
            {
                m_crossFireHitImg.rectTransform.sizeDelta += Vector2.one * m_fireDistance * Time.deltaTime * 200;     //使命中转折图片变化
            }
        }
        else
        {
            if (m_crossFireHit.gameObject.activeSelf)
            {
                m_crossFireHit.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 准星回复
    /// </summary>
    private void CrosshairRecover()
    {
        // Recovery runs only after the spread window has ended.
        if (Time.time < m_scaleTime)
        {
            return;
        }

        m_fireCenterSprite.gameObject.SetActive(false);
        Vector3 pos = m_fireLeft.transform.position;
        // Pieces move back toward rest at m_recoverDistance per second with no clamp, so each one
        // can pass its rest position by up to one step before it stops.
        if (pos.x < m_fireLeftPos.x)
        {
            m_sightTempPos.Set(m_fireLeft.transform.position.x + Time.deltaTime * this.m_recoverDistance, m_fireLeft.transform.position.y, m_fireLeft.transform.position.z);
            m_fireLeft.transform.position = this.m_sightTempPos;        //使左图片回复
        }
        pos = m_fireRight.transform.position;
        if (pos.x > m_fireRightPos.x)
        {
            m_sightTempPos.Set(m_fireRight.transform.position.x - Time.deltaTime * this.m_recoverDistance, m_fireRight.transform.position.y, m_fireRight.transform.position.z);
            m_fireRight.transform.position = this.m_sightTempPos;        //使右图片回复
        }
        pos = m_fireUp.transform.position;
        if (pos.y > this.m_fireUpPos.y)
        {
            m_sightTempPos.Set(m_fireUp.transform.position.x, m_fireUp.transform.position.y - Time.deltaTime * this.m_recoverDistance, m_fireUp.transform.position.z);
            m_fireUp.transform.position = this.m_sightTempPos;        //使上图片回复
        }
        pos = m_fireDown.transform.position;
        if (pos.y < this.m_fireDownPos.y)
        {
            m_sightTempPos.Set(m_fireDown.transform.position.x, m_fireDown.transform.position.y + Time.deltaTime * this.m_recoverDistance, m_fireDown.transform.position.z);
            m_fireDown.transform.position = this.m_sightTempPos;        //使下图片回复
        }

        if (m_crossFireHitImg.rectTransform.sizeDelta.x > m_hitV.x)
        {
           m_crossFireHitImg.rectTransform.sizeDelta += Vector2.one * m_recoverDistance * Time.deltaTime;     //使命中转折图片回复
        }
    }

    /// <summary>
    /// 获取当前准星间距
    /// </summary>
    private float GetCrossHairDistance()
    {
        // Gives 0 instead of reading a missing image when the event is queried before Start.
        if (m_fireRight == null)
        {
            return 0f;
        }
        // The spread is measured from the right piece's x offset only; for example, the right
        // piece at 2.7 gives 0.3.
        return m_fireRight.transform.position.x - m_fireRightPos.x;
    }
    /// <summary>
    /// 获取准星可延伸的最大距离
    /// </summary>
    private float GetMaxDistance()
    {
        // The limit is (1 − accuracy) × para_2 × 0.5, so accuracy 0.8 and para_2 3 give 0.2 × 3 ×
        // 0.5 = 0.3. An accuracy of 1 gives 0, and the pieces do not move from rest.
        return (1 - (float)m_playerData.WeaponData.Weapon_accuracy)*(float)m_playerData.WeaponData.para_2*0.5f;
    }

}
