/*
 * Keeps the endless-mode score as a scene-wide instance. Awake publishes the instance and
 * subscribes to the enemy-death and set-score global events, and OnDestroy removes the same two
 * handlers. Each kill adds points while also tracking headshots and the highest combo seen.
 */
using UnityEngine;

public class EndlessCalculation : MonoBehaviour
{
    static EndlessCalculation m_instance;

    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_totalScore;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_killScore;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_headCount;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_comboMax;
    
    public static EndlessCalculation Instance { get { return m_instance; } }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt TotalScore { get { return m_totalScore; } }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt HeadCount { get { return m_headCount; } }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ComboMax { get { return m_comboMax; } }

    void Awake()
    {
        m_instance = this;
        m_totalScore = 0;
        m_killScore = 0;
      
        vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.ENEMYDEAD_SHOW2, EventEnemyDead);
        vp_GlobalEvent<int>.Register(EventName.SETSCORE,SetScore);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SETSCORE, SetScore);
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, EventEnemyDead);
    }
    void SetScore(int score)
    {
        // Replaces the running total rather than adding to it.
        m_totalScore = score;
    }

    void EventEnemyDead(EnemyModel model, int head, int count)
    {
        // Overwritten on each kill with that enemy's configured points, so it is not a running
        // total.
        m_killScore = enemy.Instance().getIntById(model.enemy_ID, "enemy_points");

        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat headExtra = 1;


        if (head == 1)
        {
            m_headCount++;
            headExtra = 1.5f;
        }

        m_comboMax = Mathf.Max(m_comboMax, count);
        // Example: an enemy worth 200 points, killed with a headshot at combo 5, gives
        // (int)(200*1.5)+20*5 = 400.
        int addScore = (int)(m_killScore * headExtra) + (20 * count);
        // Non-boss kills are clamped to at most 4000 points per kill, while boss kills keep the
        // full amount.
        if (addScore >= 4000 && !model.IsBoss())
        {
            addScore = 4000;
        }
        m_totalScore += addScore;
    }

}
