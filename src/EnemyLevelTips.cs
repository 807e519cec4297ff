/*
 * Flashes edge tips for enemies that are off screen to the left or right. Every m_flashTime
 * seconds LateUpdate gets the active enemies from EnemyBornManager, and GetLeftRight counts those
 * projected past each screen edge. Each side's Image then gets a sprite and one step of a fade, or
 * is made transparent when that side has no off-screen enemies. Start must run first, because it
 * finds both Images by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyLevelTips : MonoBehaviour
{

    Image m_leftTipsSprite;//降临怪左侧提示
    Image m_rightTipsSprite;//降临怪右侧提示
    bool m_isShow = false;//提示闪烁
    /// <summary>
    /// Fade progress, shared with m_isShow by both sides' effect methods; it is reset whenever a
    /// side's alpha lands exactly on 0 or 1.
    /// </summary>
    float updateTime;
    /// <summary>
    /// 图片表
    /// </summary>
    public Sprite[] tipSprites;//图片表

    float m_time;//计时
    /// <summary>
    /// Also the length of one fade, but each refresh adds only one frame's deltaTime, so a single
    /// fade spans several refreshes.
    /// </summary>
    float m_flashTime = 0.1f;//提示闪烁时间
    void Start()
    {
        m_time = Time.time;
        m_leftTipsSprite = GameObject.Find("enemyTipsLeft").GetComponent<Image>();
        m_rightTipsSprite = GameObject.Find("enemyTipsRight").GetComponent<Image>();
    }
    /// <summary>
    /// 改左侧图
    /// </summary>
    void ChangeLeftSprite(int bustCount)
    {
        // Any PEOPLE enemy on this side picks tipSprites[1], otherwise tipSprites[0]; with no
        // sprites assigned the Image keeps its current sprite.
        if (bustCount > 0)
        {
            if (tipSprites.Length > 0)
            {
                m_leftTipsSprite.sprite = tipSprites[1];
            }
        }
        else
        {
            if (tipSprites.Length > 0)
            {
                m_leftTipsSprite.sprite = tipSprites[0];
            }
        }
    }
    /// <summary>
    /// 右侧图
    /// </summary>
    void ChangeRightSprite(int bustCount)
    {
        if (bustCount > 0)
        {
            if (tipSprites.Length > 0)
            {
                m_rightTipsSprite.sprite = tipSprites[1];
            }
        }
        else
        {
            if (tipSprites.Length > 0)
            {
                m_rightTipsSprite.sprite = tipSprites[0];
            }
        }
    }
    void LateUpdate()
    {
        // Work is done at most once per m_flashTime, not every frame.
        if (Time.time < m_time) return;

        m_time = Time.time + m_flashTime;
        // value holds [left count, right count, left PEOPLE count, right PEOPLE count].
        int[] value = GetLeftRight();
        if (value[0] > 0)
        {
            ChangeLeftSprite(value[2]);
            showLeftTipsEffect();
        }
        else
        {
            // Alpha 0 hides the tip and makes the next fade on this side start as a fade-in.
            m_leftTipsSprite.color = new Color(1f, 1f, 1f, 0f);
        }
        if (value[1] > 0)
        {
            ChangeRightSprite(value[3]);
            showRightTipsEffect();
        }
        else
        {
            m_rightTipsSprite.color = new Color(1f, 1f, 1f, 0f);
        }

    }

    /// <summary>
    /// 左右怪物数量
    /// </summary>
    int[] GetLeftRight()
    {
        // Slots 0 and 1 count off-screen enemies per side, and slots 2 and 3 count the
        // PEOPLE-typed subset; an empty enemy list returns all zeros.
        int[] num = new int[4];
        List<Transform> enemys = EnemyBornManager.Instance.GetActiveEnemys();
        for (int i = 0; i < enemys.Count; i++)
        {
            var trans = enemys[i];
            int enemyType = trans.GetComponent<EnemyModel>().enemy_type;
            if (IsLeft(trans))
            {
                num[0]++;
                if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.PEOPLE)
                {
                    num[2]++;
                }
            }
            if (IsRight(trans))
            {
                num[1]++;
                if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.PEOPLE)
                {
                    num[3]++;
                }
            }
        }
        return num;
    }
    bool IsLeft(Transform enemyModel)
    {
        if (Camera.main.WorldToScreenPoint(enemyModel.transform.position).x < 0)
        {
            return true;
        }
        return false;
    }
    bool IsRight(Transform enemyModel)
    {
        // Only a projected x greater than Screen.width counts as right; an enemy with x from 0 to
        // Screen.width counts on neither side.
        if (Camera.main.WorldToScreenPoint(enemyModel.transform.position).x > Screen.width)
        {
            return true;
        }
        return false;
    }
    bool CheckEnemyType(EnemyModel.E_ENEMY_TYPE eType)
    {
        return eType == EnemyModel.E_ENEMY_TYPE.PEOPLE || eType == EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE || eType == EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE;
    }

    void showLeftTipsEffect()
    {
        // The direction comes from the current alpha: exactly 1 starts a fade-out, exactly 0
        // starts a fade-in, and anything in between continues the last direction. For example,
        // starting hidden with deltaTime 0.02 and m_flashTime 0.1, alpha goes 0.2, 0.4, 0.6, 0.8,
        // 1.0 over five refreshes and then fades back the same way. Mathf.Lerp clamps t, so alpha
        // never passes 0 or 1.
        Color initColor = m_leftTipsSprite.color;
        if (initColor.a == 1f)
        {
            m_isShow = false;
            updateTime = 0f;
        }
        else if (m_leftTipsSprite.color.a == 0)
        {
            m_isShow = true;
            updateTime = 0f;
        }
        if (!m_isShow)
        {
            updateTime += Time.deltaTime;
            m_leftTipsSprite.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, updateTime / m_flashTime));
        }
        else
        {
            updateTime += Time.deltaTime;
            m_leftTipsSprite.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, updateTime / m_flashTime));
        }
    }
    void showRightTipsEffect()
    {
        Color initColor = m_rightTipsSprite.color;
        if (initColor.a == 1f)
        {
            m_isShow = false;
            updateTime = 0f;
        }
        else if (m_rightTipsSprite.color.a == 0)
        {
            m_isShow = true;
            updateTime = 0f;
        }
        if (!m_isShow)
        {
            updateTime += Time.deltaTime;
            m_rightTipsSprite.color = new Color(1f, 1f, 1f, Mathf.Lerp(1f, 0f, updateTime / m_flashTime));
        }
        else
        {
            updateTime += Time.deltaTime;
            m_rightTipsSprite.color = new Color(1f, 1f, 1f, Mathf.Lerp(0f, 1f, updateTime / m_flashTime));
        }
    }
}
