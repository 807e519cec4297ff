using UnityEngine;

/// <summary>
/// On the HUD's "ZombieAttack" overlay: when a zombie's hand attack hits the player
/// (SHOW_ZOMBIE_ATTACK with the side it came from) the claw marks of that side ("left" for a
/// negative side, else "right") show for a moment.
/// </summary>
public class ZombiAttackEffect : MonoBehaviour
{
    public float m_showTime = 0.6f;

    private Transform m_left;
    private Transform m_right;

    void Awake()
    {
        m_left = transform.Find("left");
        m_right = transform.Find("right");
        vp_GlobalEvent<EnemyModel, int>.Register(EventName.SHOW_ZOMBIE_ATTACK, ShowAttack);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.SHOW_ZOMBIE_ATTACK, ShowAttack);
    }

    private void ShowAttack(EnemyModel _model, int _dir)
    {
        gameObject.SetActive(true);
        if (m_left != null)
        {
            m_left.gameObject.SetActive(_dir < 0);
        }
        if (m_right != null)
        {
            m_right.gameObject.SetActive(_dir >= 0);
        }
        CancelInvoke("Hide");
        Invoke("Hide", m_showTime);
    }

    private void Hide()
    {
        if (m_left != null)
        {
            m_left.gameObject.SetActive(false);
        }
        if (m_right != null)
        {
            m_right.gameObject.SetActive(false);
        }
    }
}
