/*
 * Boss health bar for the battle HUD. Setting KingBlood.Cur fills the bar image as Cur / Max and
 * shows the panel only while Cur is above zero. Max comes from the first living boss found in the
 * scene whenever it is still unknown, and it grows to any larger value that is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss panel of the battle HUD ("BossUI"): KingBlood is the boss health bar, measured against
/// the living boss's full health (enemy_HP); the panel shows while the boss lives.
/// </summary>
public class BossUIMgr : MonoBehaviour
{
    public class BloodBar
    {
        public float Max;
        private float m_cur;
        private BossUIMgr m_owner;
        private Image m_image;

        public BloodBar(BossUIMgr _owner, Image _image)
        {
            m_owner = _owner;
            m_image = _image;
        }

        public float Cur
        {
            get { return m_cur; }
            set
            {
                // With Max 0 and no living boss, FindBossHP returns 0 and the next check raises
                // Max to value, so the bar shows full. With a known Max of 1000, Cur 250 gives
                // fill 0.25.
                if (Max <= 0f)
                {
                    Max = FindBossHP();
                }
                if (value > Max)
                {
                    Max = value;
                }
                m_cur = value;
                if (m_image != null && Max > 0f)
                {
                    m_image.fillAmount = m_cur / Max;
                }
                m_owner.gameObject.SetActive(m_cur > 0f);
            }
        }
    }

    private static float FindBossHP()
    {
        EnemyModel[] models = Object.FindObjectsOfType<EnemyModel>();
        for (int i = 0; i < models.Length; i++)
        {
            if (models[i].IsBoss() && !models[i].dead)
            {
                return models[i].enemy_HP;
            }
        }
        return 0f;
    }

    private BloodBar m_kingBlood;

    public BloodBar KingBlood
    {
        get
        {
            if (m_kingBlood == null)
            {
                Transform bar = transform.Find("blood");
                m_kingBlood = new BloodBar(this, bar != null ? bar.GetComponent<Image>() : null);
            }
            return m_kingBlood;
        }
    }
}
