/*
 * Sets up a scene object from the scene_item table, keyed by SceneObjID. At Start it works out max
 * HP from the table, the current level and a coefficient, then sends that value to its own
 * GameObject as MSG_INITSCENEOBJDATA. It listens for target messages on its own GameObject from
 * Awake until OnDestroy. On MSG_DESTORYSCENEOBJ with a non-empty argument it spawns the table's
 * effect, plays the table's audio and grants rewards. Rewards are table gold (money, UI count and
 * a floating tip) plus a buff picked by BuffID: 601 sends the unlimited-bullet message and 604
 * spawns a screen-wide explosion.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;

public class SceneObjConfig : MonoBehaviour
{
    /// <summary>
    /// 配置物体ID
    /// </summary>
    public int SceneObjID;

    /// <summary>
    /// buff物体id
    /// </summary>
    public int BuffID;

    /// <summary>
    /// 血量
    /// </summary>
    private float m_MaxHP;

    #region MonoBehaviour
    void Awake()
    {
        RegisterAllMessage();
    }

    void RegisterAllMessage()
    {
        vp_TargetEvent<GameDefine.MessageType, object>.Register(this.gameObject, "TargetMessageType", EventMessageHandle);
    }

    void OnDestroy()
    {
        UnRegisterAllMessage();
    }

    void UnRegisterAllMessage()
    {
        vp_TargetEvent<GameDefine.MessageType, object>.Unregister(this.gameObject, "TargetMessageType", EventMessageHandle);
    }

    void Start()
    {
        if (!Init())
        {
            Debugger.LogWarning("Init failed !");
        }
    }

    #endregion

    #region init
    bool Init()
    {
        m_MaxHP = scene_item.Instance().getFloatById(SceneObjID.ToString(), "HP");
        // Health scales with level: HP 5, level 3 and coefficient 2 give 5 * 3 * 2 = 30. The
        // level is truncated to int before multiplying.
        m_MaxHP = m_MaxHP * (int)GlobalLevelData.Instance.levelNum * scene_item.Instance().getFloatById(SceneObjID.ToString(), "coefficient");

        // Only negative results fall back to 10; a zero result, such as from level 0, is kept and
        // sent as 0.
        if (m_MaxHP < 0)
        {
            m_MaxHP = 10.0f;
        }
        // DontRequireReceiver lets the send go through even when no component on this object
        // handles the message.
        vp_TargetEvent<GameDefine.MessageType, object>.Send(this.gameObject, "TargetMessageType", GameDefine.MessageType.MSG_INITSCENEOBJDATA, m_MaxHP, vp_TargetEventOptions.DontRequireReceiver);
        return true;
    }

    #endregion

    #region processMessage

    void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
    {
        switch (_msgType)
        {
            case GameDefine.MessageType.MSG_DESTORYSCENEOBJ:
                {
                    // A null argument, or one equal to the empty string, makes the destroy message
                    // do nothing. Any other argument, of any type, triggers the effect and the
                    // reward.
                    if (_arg == null || _arg.Equals(string.Empty))
                    {
                        return;
                    }
                    string name = scene_item.Instance().getById(SceneObjID.ToString(), "effect");
                    // The effect is loaded by name from the Resources folder "effect/", using the
                    // table's "effect" column.
                    GameObject effect = Resources.Load("effect/" + name) as GameObject;
                    GameObject instanceEffect = Instantiate(effect, transform.position, transform.rotation) as GameObject;  
                    AudioMusicManager.PlayEffectByID(scene_item.Instance().getById(SceneObjID.ToString(), "audio"));
                    ShowRewoard();
                    // The spawned effect is removed after 0.5 seconds, however long it would
                    // otherwise run.
                    Destroy(instanceEffect, 0.5f);
                } 
                break;
            default:
                break; 
       }
   }
   #endregion

   void ShowRewoard()
   {
       // An ID of zero or below gives no gold and no buff.
       if (SceneObjID <= 0)
       {
           return;
       }

       int gold = scene_item.Instance().getIntById(SceneObjID.ToString(), "gold");
       // Gold of zero or below skips money, the UI update and the tip.
       if (gold > 0)
       {
           vp_TargetEvent<int>.Send(this.gameObject, EventName.GOLDEFFECTCREATE, gold, vp_TargetEventOptions.DontRequireReceiver);
           PlayerDataManager.GetInstance().MoneyChange((ObscuredInt)gold);
           BattleUIManager.Instance.GoldChange(gold);

           GameObject showTips3D = Resources.Load("battleui/ShowTips3D") as GameObject;
           // The tip appears half a unit along the object's up axis so it sits above the object.
           GameObject instanceShowTips3D = Instantiate(showTips3D, transform.position + transform.up * 0.5f, transform.rotation) as GameObject;
           ShowTips3D.TipsInfo tips = new ShowTips3D.TipsInfo();
           tips.textinfo = "Gold x" + gold;

           // The tip text reaches the new instance only through this message, sent after it is
           // instantiated.
           vp_TargetEvent<GameDefine.MessageType, object>.Send(instanceShowTips3D.gameObject, "TargetMessageType", GameDefine.MessageType.MSG_SHOWTIPS3D, tips, vp_TargetEventOptions.DontRequireReceiver);
       }
       
       // Every positive BuffID sends the weapon-change role effect first, so 601 and 604 also get
       // it on top of their own case.
       if (BuffID > 0)
       {
           vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_ChangeWeapon); 
       }

       switch (BuffID)
       {
           case 601:
               {
                   vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_UNLIMITBULLE, string.Empty);
               }
               break;
           case 604:
               {
                   // The explosion prefab is spawned at this object's position, and the damage
                   // settings are sent to that instance.
                   GameObject bomb = Resources.Load("effect/ef_quanpingbaozha") as GameObject;
                   GameObject instanceBomb = Instantiate(bomb, transform.position, transform.rotation) as GameObject;
                   DamageInfo.DamageType damageType = DamageInfo.DamageType.OilExplosion;
                   ItemUseData itemData = new ItemUseData();
                   itemData.Item_type = 9;
                   itemData.Item_range = 100.0f;
                   // The lower and upper damage bounds are equal, so the explosion deals a fixed
                   // 1000000 within range 100.
                   itemData.Item_damage_lower = 1000000.0f;
                   itemData.Item_damage_upper = 1000000.0f;
                   vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(instanceBomb.gameObject, EventName.EXPLOSION_CREATE, damageType, itemData, vp_TargetEventOptions.DontRequireReceiver);
                   Destroy(instanceBomb, 0.5f);
               }
               break;
           default:
               break; ;
       }
   }
}
