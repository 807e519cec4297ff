/*
 * Takes the enemy's shrapnel gun out of play: it calls the gun's own custom-destroy routine and
 * then deactivates the gun object. The reference on EnemyModel is not cleared here. A missing gun
 * only logs a warning, and the task succeeds regardless.
 */
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcDestoryShrapnel : Action 
    {
        private EnemyModel m_enemyModel;
        private Animator m_animator;
        
        public AcDestoryShrapnel()
        {
        }
        
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DestroyOnHand();
            return TaskStatus.Success;
        }
        
        private void DestroyOnHand()
        {
            // The gun is read from the model on every update, so a gun assigned after awake is
            // still found.
            ShrapnelGun gun = m_enemyModel.ShrapnelGun;
            if(gun != null)
            {
                gun.ShrapnelDestoryByCustom();
                gun.gameObject.SetActive(false);
            }
            else
            {
                Debugger.LogWarning("get Shrapnel Component failed!!");
            }

        }
    
    }
}
