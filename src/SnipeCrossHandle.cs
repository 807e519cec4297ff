/*
 * Watches the sniper crosshair while it is shown. Each frame it checks whether any active enemy
 * body point projects near the screen centre. If none does and the player is idle, it sends a
 * global MSG_CHECKBULLETNOENEMY message tagged "Guide" so a guide can prompt the player. Enemy
 * positions come from EnemyBornManager and are projected with the main camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SnipeCrossHandle : MonoBehaviour
{

    Transform m_transform;


    Image m_snipeCrossHairImage;

    List<Transform> m_enemyList = new List<Transform>();

    /// <summary>
    /// The centre is captured once, when the component is created. A 1920x1080 screen gives (960,
    /// 540).
    /// </summary>
    Vector2 screencenter = new Vector2(Screen.width / 2, Screen.height / 2);
    #region  初始化
    void Awake()
    {
        m_transform = transform;

        // The crosshair image must be a child object named snipeCrossHairImage. Update reads it
        // every frame.
        m_snipeCrossHairImage = m_transform.Find("snipeCrossHairImage").GetComponent<Image>();
        if (m_snipeCrossHairImage == null) Debugger.LogWarning("m_snipeCrossHairImage is null !");
    }

    void RegisterAllMessage()
    {
        vp_GlobalEvent<GameDefine.MessageType, object>.Register("GlobalMessageType", EventMessageHandle);
    }

    void OnDestroy()
    {
    }

    void UnRegisterAllMessage()
    {
        vp_GlobalEvent<GameDefine.MessageType, object>.Unregister("GlobalMessageType", EventMessageHandle);
    }


    void Start()
    {
        if (!Init())
        {
            Debugger.LogWarning("Init failed !");
        }
    }

    bool Init()
    {
        return true;
    }
    #endregion



    /// <summary>
    /// 事件消息处理
    /// </summary>
    /// <param name="_msgType">消息类型</param>
    /// <param name="_arg">函数形参</param>
    void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
    {
        switch (_msgType)
        {
            default:
                break;
        }
    }

    void Update()
    {
        // The check runs only while the crosshair image itself is active.
        if (m_snipeCrossHairImage.gameObject.activeSelf)
        {
            if (!CheckEnemy())
            {


                PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

                if (playerData != null && playerData.m_actionState == GameDefine.RoleActionType.E_Idle) //处于Idle状态 则弹出指引
                {
                    // This is sent on every frame in which there is no enemy and the player is
                    // idle, not just once.
                    vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_CHECKBULLETNOENEMY, "Guide");


                    Debug.Log("Get no Enemy !");
                }
            }

        }


    }
    #region 瞄准辅助结束

    /// <summary>
    /// 瞄准辅助结束
    /// </summary>
    /// <returns>true:在准星内有目标 false:没有</returns>
    bool CheckEnemy()
    {


        // The radius is 70% of the screen height. At 1080 pixels, an enemy within 756 pixels of
        // the centre counts.
        float cross_distance = Screen.height * 0.7f;
        m_enemyList.Clear();
        // The list is replaced by the manager's current list of active enemy body points.
        m_enemyList = EnemyBornManager.Instance.GetActiveEnemysBodyPoint();



        for (int i = 0; i < m_enemyList.Count; i++)
        {
            // Null entries are skipped. The loop returns on the first enemy inside the radius.
            if (m_enemyList[i] != null)
            {
                if (Vector2.Distance(screencenter, EnemyPosToScreen(m_enemyList[i].transform.position)) < cross_distance)
                {

                    return true;

                }
            }
        }




        return false;
    }

    Vector2 EnemyPosToScreen(Vector3 _pos)
    {

        Vector3 position = Camera.main.camera.WorldToScreenPoint(_pos);//世界转屏幕坐标
        Vector3 viewport = BattleUIManager.Instance.GetJoystickCamera().ScreenToWorldPoint(position);//屏幕转UICamera
        // Only x and y of the screen point are kept. Depth is dropped, so a point behind the
        // camera can still land inside the radius.
        Vector2 screen_point = new Vector2(position.x, position.y);

        return screen_point;
    }


    #endregion

    void OnDrawGizmos()
    {

    }

}
