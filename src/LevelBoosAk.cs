using UnityEngine;

/// <summary>
/// Added to each enemy of an adventure level. Reports the enemy's health to the guide as
/// "BloodZonePrecent" with "<guideId>|<percent of full health>", so a guide step can start when
/// that enemy's health falls into a band (levelGuide blood1).
/// </summary>
public class LevelBoosAk : MonoBehaviour
{
    private string m_enemyID = "-1";
    private EnemyModel m_model;

    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
        vp_TargetEvent<float>.Register(gameObject, EventName.CHANGEENEMYHP, ChangeHp);
    }

    void OnDestroy()
    {
        vp_TargetEvent<float>.Unregister(gameObject, EventName.CHANGEENEMYHP, ChangeHp);
    }

    public void setEnemyID(string _id)
    {
        m_enemyID = _id;
    }

    private void ChangeHp(float _hp)
    {
        if (m_enemyID == "-1" || m_model == null || m_model.enemy_HP <= 0f)
        {
            return;
        }
        int percent = (int)(_hp / m_model.enemy_HP * 100f);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "BloodZonePrecent", m_enemyID + "|" + percent);
    }
}
