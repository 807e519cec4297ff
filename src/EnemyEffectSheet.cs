/*
 * Static lookup tables of effect resource paths: an id/path list for enemies and one for bosses,
 * read by EffectOnEnemy and EffectOnBoss, plus an id-to-path dictionary. Each property builds its
 * collection on first read and caches it in a static field. Later reads return the same instance,
 * so a caller that modifies the returned collection changes it for every user.
 */
using System.Collections.Generic;
using System.IO;

internal static class EnemyEffectSheet
{
    #region public properties ...

    public static IList<EnemyEffectItem> EnemyEffctSheet
    {
        get
        {
            // Holds a single entry, so EffectOnEnemy creates one effect child, with the id "wudi"
            // that SetInVicciBle toggles.
            if (m_enemyeffectSheet == null)
            {
                m_enemyeffectSheet = new List<EnemyEffectItem>();

                m_enemyeffectSheet.Add(
                                        new EnemyEffectItem
                                        {
                                            Id = "wudi",
                                            Path = "effect/ef_Wudi"
                                        }
                                        );
            }
            return m_enemyeffectSheet;
        }
    }
    #endregion

    #region private fields ...
    private static IList<EnemyEffectItem> m_enemyeffectSheet;
    #endregion


    public static IList<EnemyEffectItem> BossEffctSheet
    {
        get
        {
            // Holds three entries. "warn" must stay in this list, because EffectOnBoss's warning
            // methods do nothing when SetEff cannot find it.
            if (m_bosseffectSheet == null)
            {
                m_bosseffectSheet = new List<EnemyEffectItem>();

                m_bosseffectSheet.Add(
                                        new EnemyEffectItem
                                        {
                                            Id = "dust",
                                            Path = "effect/ef_King_shieldatk555"    //挥舞斧头扬起的灰尘
                                        }
                                        );
                m_bosseffectSheet.Add(
                                        new EnemyEffectItem
                                        {
                                            Id = "shield",
                                            Path = "effect/ef_King_Down_idle"   //挥舞斧头时的盾牌效果
                                        }
                                        );

                m_bosseffectSheet.Add(
                                        new EnemyEffectItem
                                        {
                                            Id = "warn",
                                            Path = "effect/ef_King_Axe_Warn"
                                        }
                                        );


            }
            return m_bosseffectSheet;
        }
    }

    private static IList<EnemyEffectItem> m_bosseffectSheet;



    // temp ID path
    private static IDictionary<string, string> m_effectSheet;

    public static IDictionary<string, string> EffectSheet
    {
        get
        {
            // Repeats the dust, shield and warn paths from the boss list under the same ids. The
            // field is assigned before any Add, so a duplicate key added here would throw on first
            // read and leave a partly filled dictionary cached.
            if (m_effectSheet == null)
            {
                m_effectSheet = new Dictionary<string, string>();

                m_effectSheet.Add("shieldatk", "effect/ef_King_shieldatk"
                                        );
                m_effectSheet.Add("shieldatkwarn", "effect/ef_shoulei_yujing_lvse");

                m_effectSheet.Add("cowboyranshaoping", "effect/ef_Cowboy_ranshaoping");
                m_effectSheet.Add("warn", "effect/ef_King_Axe_Warn");
                m_effectSheet.Add("cowboyzadi", "effect/ef_cowboy_zadiyanwu");
                m_effectSheet.Add("zombiehit02", "effect/ef_M_zombie_sheild@hit02");
                m_effectSheet.Add("dust", "effect/ef_King_shieldatk555");
                m_effectSheet.Add("shield", "effect/ef_King_Down_idle");
                m_effectSheet.Add("laser", "effect/ef_jiguang_qiang_tanke");
                m_effectSheet.Add("charge", "effect/ef_juli_tanke");
                m_effectSheet.Add("shanxian", "effect/ef_ninaji_shanxian");
                m_effectSheet.Add("shanhui", "effect/ef_ninaji_shanhui");
                m_effectSheet.Add("xuanfeng", "effect/ef_ninaji_xuanfeng");
                m_effectSheet.Add("daoguang", "effect/ef_wushi_boss_daoguang");
            }
            return m_effectSheet;
        }
    }
}
