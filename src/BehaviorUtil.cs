/*
 * Static helpers that react to an enemy being hit or killed. They write variables in the enemy's
 * BehaviorDesigner tree or send game events, with the branch chosen by the EnemyModel's
 * enemy_type.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class BehaviorUtil
{
	public static void HitHand(EnemyModel enemyModel, int iscrit)
	{
		BehaviorTree btree = enemyModel.BehaviorTree;
		int enemytype = enemyModel.enemy_type;
		if (btree)
		{
			// Covers exactly enemy types 1 to 6; hits on any other type leave the tree unchanged.
			if (enemytype == 1 || enemytype == 2 || enemytype ==4 || enemytype ==5 || enemytype ==6 || enemytype ==3)
			{
				SharedInt state = btree.GetVariable("m_aiState") as SharedInt;
				// Only an m_aiState of 1, 11 or 12 accepts the hit. The old state is saved in
				// m_lastAiState, the random value and both timers are reset to 0, the state
				// becomes 7 and the crit code goes into m_hit.
				if (state.Value == 1 || state.Value == 11 || state.Value == 12)
				{
					btree.SetVariableValue("m_lastAiState", state.Value);
					btree.SetVariableValue("m_aiRandom", 0f);
					btree.SetVariableValue("m_aniTime", 0f);
					btree.SetVariableValue("m_aiTime", 0f);
					btree.SetVariableValue("m_aiState", 7);

					btree.SetVariableValue("m_hit", iscrit);
				}
			}
		}
	}

	public static void DeadHand(EnemyModel enemyModel)
    {
        // The first matching branch wins, so type 12 is only handled when IsBoss is false, and
        // types 8 to 11 never reach the boss branch.
        if (enemyModel.enemy_type == 9)
        {
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, enemyModel);
        }
        else if (enemyModel.enemy_type == 11)
        {
			GameStatistics.SetHurtHostage();
        }
        else if (enemyModel.enemy_type == 8 || enemyModel.enemy_type == 10)
        {
			GameStatistics.SetHurtHostage();
        }
        else if (enemyModel.IsBoss())
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure ||
                 GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            {
                // temp pvp asyn
                if (GameModeManager.GameMode == 6)
                {
                    vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, enemyModel);
                }
            }
            BattleUIManager.Instance.BossUIMgr.transform.gameObject.SetActive(false);
            BehaviorTree btree = enemyModel.BehaviorTree;
			btree.SetVariableValue("m_TimeCount", 0f);
        }
        else if (enemyModel.enemy_type == 12)
        {
            CountDownCtrl.Instance.Close(enemyModel.name);
            // Sets m_aiState to 3 on the tree of the object held in this enemy's SurrenderGo
            // variable, not on this enemy.
            SharedGameObject surrenderGo = enemyModel.BehaviorTree.GetVariable("SurrenderGo") as SharedGameObject;
            surrenderGo.Value.GetComponent<EnemyModel>().BehaviorTree.SetVariableValue("m_aiState", 3);
        }
    }
}
