/*
 * Fires the enemy's RPG gun at the shared m_rpg_target position. For an enemy whose enemy_type is
 * 30, it first decrements both the tree's m_rpgCount and the PvpRoleData rocket count, and
 * broadcasts the updated data when the debug switch is on. Outside PvP modes the aim point is
 * raised 0.8 units. It returns Success whether or not a gun exists.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcRocketFire : Action
    {
        private EnemyModel m_enemyModel;
        public AcRocketFire()
        {
        }
        
        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
        }
        
        public override TaskStatus OnUpdate()
        {
            DoAttack();
            return TaskStatus.Success;
        }

        private void DoAttack()
        {   
            if(m_enemyModel.RpgGun != null)
            {
                if(m_enemyModel.enemy_type == 30)
                {
                    SharedInt rpgCount = Owner.GetVariable("m_rpgCount") as SharedInt;
                    // Both counters drop by one per shot and stay in step: the tree variable here
                    // and the role data below. For example, a count of 3 becomes 2 in both places.
                    Owner.SetVariableValue("m_rpgCount", rpgCount.Value - 1);

                    PvpRoleData data = m_enemyModel.PvpRoleData;
                    data.m_rpgCount = data.m_rpgCount - 1;
                    
                    if(FunctionSwitch.m_isDebug)
                    {
                        vp_GlobalEvent<PvpRoleData>.Send (EventName.REFRESH_PVP_DEBUG, m_enemyModel.PvpRoleData);
                    }
                }

                SharedVector3 target = Owner.GetVariable("m_rpg_target") as SharedVector3;
                Vector3 pos = target.Value;
                // Example: outside PvP, a target at (5, 0, 2) is fired at (5, 0.8, 2); in PvP or
                // ad-PvP mode the stored point is used unchanged.
                if (!IsPvp())
                {
                    pos = pos + Vector3.up * 0.8f;
                }
                m_enemyModel.RpgGun.FireRPG(pos);
            }
        }
        
        private bool IsPvp()
        {
            // PvP means either that the level's current mode is E_PVP or that the game-mode
            // manager reports an ad-PvP mode.
            return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode();
        }
    }
}
