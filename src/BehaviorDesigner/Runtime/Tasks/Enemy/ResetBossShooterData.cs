/*
 * Resets the boss shooter's behavior-tree variables to their starting values in one update. Target
 * positions go to the zero vector, counters and state ids to 0, timers and random parameters to
 * 0.0, and the attack-move flag to false. It always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    class ResetBossShooterData : Action
    {
        public ResetBossShooterData()
        {
        }
        public override TaskStatus OnUpdate()
        {
            //战斗时的移动目标位置
            Owner.SetVariableValue("m_nextTarget", Vector3.zero);
            //上次移动目标位置
            Owner.SetVariableValue("m_lastTarget", Vector3.zero);

            // m_preTarget is zeroed together with the next and last targets, so all three
            // positions start from the origin.
            Owner.SetVariableValue("m_preTarget", Vector3.zero);

            Owner.SetVariableValue("m_currentBulletCount", 0);
            //随机参数，用于判断各个行为的概率
            Owner.SetVariableValue("m_actionRandom", 0.0f);
            //改变战斗目标位置的随机参数
            Owner.SetVariableValue("m_changeRandom", 0.0f);
            //上次其他行为的时间记录
            Owner.SetVariableValue("m_lastOtherTime", 0.0f);

            // State and counter variables are written as int literals, while the timers and random
            // parameters around them are written as float literals.
            Owner.SetVariableValue("m_aiState", 0);
            //默认动作id
            Owner.SetVariableValue("m_ActType", 0);
     
            Owner.SetVariableValue("m_TimeCount", 0.0f);        
     
            //这回合动作执行次数
            Owner.SetVariableValue("m_ActTimes", 0);
            
            // A zero m_rpg_target is what the grenade action treats as no target, so no grenade is
            // thrown until a new target is written.
            Owner.SetVariableValue("m_rpg_target", Vector3.zero);

            Owner.SetVariableValue("m_r_aim", 0.0f);

            Owner.SetVariableValue("m_ActRandParam", 0.0f);

            Owner.SetVariableValue("m_RandomAction", 0.0f);

            Owner.SetVariableValue("m_RandomMin", 0.0f);

            Owner.SetVariableValue("m_RandomMax", 0.0f);

            Owner.SetVariableValue("m_AimTime", 0.0f);

            Owner.SetVariableValue("m_TimeCountParam", 0.0f);

            Owner.SetVariableValue("m_EnterState", 0);

            Owner.SetVariableValue("m_AttackMove", false);
            return TaskStatus.Success;
        }
    }
}
