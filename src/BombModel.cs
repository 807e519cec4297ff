/*
 * Drives an enemy bomb's flash and blast. A child named Flash is hidden on enable and shown by
 * OpenFlash. OpenExplode hides it, sends an explosion-create request of type 5 with range 100 and
 * damage 1000000 on its own object, and blocks revival. It then either reports game failure one
 * second later or opens the golden board. SetModel should be called first, so the delayed failure
 * event carries the enemy.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BombModel : MonoBehaviour
{
    private GameObject m_falsh;
    private EnemyModel m_enemyModel;


    private void Awake()
    {
        m_falsh = transform.Find("Flash").gameObject;
    }

    private void OnEnable()
    {
        m_falsh.SetActive(false);
    }

    public void SetModel(EnemyModel model)
    {
        m_enemyModel = model;
    }

    public void OpenFlash()
    {
        m_falsh.SetActive(true);
    }

    public void OpenExplode()
    {
        m_falsh.SetActive(false);

        DamageInfo.DamageType eType = DamageInfo.DamageType.AllExplosion;
        ItemUseData data1 = new ItemUseData();
        data1.Item_type = (ObscuredInt)5;
        data1.Item_range = (ObscuredFloat)100.0f;
        data1.Item_damage_lower = (ObscuredFloat)1000000;
        data1.Item_damage_upper = (ObscuredFloat)1000000;
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, eType, data1, vp_TargetEventOptions.DontRequireReceiver);



        //英雄带金币  金币天赋生效如下  
        if (!GlobalLevelData.Instance.IsGolden())
        {
            vp_GlobalEvent.Send(EventName.NO_REBORN);
            // The failure goes out through TimerUtil after 1 second, so it follows the explosion
            // request.
            TimerUtil.In(1.0f, DelaySendFailed);
        }
        else
        {
            vp_GlobalEvent.Send(EventName.NO_REBORN);
            vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
        }
    }

    void DelaySendFailed()
    {
        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, m_enemyModel);
    }
}
