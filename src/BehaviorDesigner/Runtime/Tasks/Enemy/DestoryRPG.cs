/*
 * Retires the enemy's RPG gun: it runs the gun's custom-destroy routine and then deactivates the
 * gun object. The model keeps its reference, which the InitRPG task activates again. A missing gun
 * only logs a warning, and the task always succeeds.
 */
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class DestoryRPG : Action 
    {
        private EnemyModel m_enemyModel;
        private Animator m_animator;
        
        public DestoryRPG()
        {
        }
        
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DestroyRPGOnHand();
            return TaskStatus.Success;
        }
        
        private void DestroyRPGOnHand()
        {
            RPGGun rpg = m_enemyModel.RpgGun;
            if(rpg != null)
            {
                rpg.RPGDestoryByCustom();
                rpg.gameObject.SetActive(false);
            }
            else
            {
                Debugger.LogWarning("get RPG Component failed!!");
            }
        }

    }
}
