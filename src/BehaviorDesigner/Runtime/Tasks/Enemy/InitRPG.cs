/*
 * Arms the enemy's existing RPG gun: it activates the gun object and initializes it on the right
 * hand with enemy-explosion damage, the model's item data and the model itself. Unlike the
 * shrapnel create action, it does not ask the model to build the gun, so a model without one only
 * logs a warning.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class InitRPG : Action 
    {
        private EnemyModel m_enemyModel;

        public InitRPG()
        {
            
        }
        
        [SerializeField]
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
	
        public override TaskStatus OnUpdate()
        {   
            InitRPGOnHand();
            return TaskStatus.Success;
        }
        
        private void InitRPGOnHand()
        {
            if(m_enemyModel.RpgGun != null)
            {
                m_enemyModel.RpgGun.gameObject.SetActive(true);
                m_enemyModel.RpgGun.initRPG(m_enemyModel.Rhand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData, m_enemyModel);
            }
            else
            {
                Debugger.LogWarning("get RPG Component failed!!");
            }

        }
        
    }
}
