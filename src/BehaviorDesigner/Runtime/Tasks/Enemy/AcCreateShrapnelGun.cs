/*
 * Readies the enemy's shrapnel gun. At awake it caches EnemyModel, and at start it fetches the
 * m_lskillIds list from the tree. On update it asks the model to create the gun, then activates it
 * and binds it to the right hand with enemy-explosion damage and the model's item data. If the
 * model has no gun after that, it only logs a warning, and the task returns Success either way.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcCreateShrapnelGun : Action 
    {
        private EnemyModel m_enemyModel;
        private SharedListStr m_skillList;

        public AcCreateShrapnelGun()
        {
            
        }
        
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
	
        public override void OnStart()
        {
            // 下发技能
            m_skillList = Owner.GetVariable("m_lskillIds") as SharedListStr;
        }
        
        public override TaskStatus OnUpdate()
        {   
            InitRPGOnHand();
            return TaskStatus.Success;
        }
        
        private void InitRPGOnHand()
        {   
            // initShrapnelGun runs before the null check, so the check tests the gun the model
            // holds after setup.
            m_enemyModel.initShrapnelGun();
            if(m_enemyModel.ShrapnelGun != null)
            {
                m_enemyModel.ShrapnelGun.gameObject.SetActive(true);
                m_enemyModel.ShrapnelGun.InitShrapnelGun(m_enemyModel.Rhand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);

            }
            else
            {
                Debugger.LogWarning("get RPG Component failed!!");
            }

        }

    }
}
