/*
 * Makes the enemy throw a grenade at the shared m_rpg_target. On start it instantiates a grenade
 * at the right hand and initializes it with the hand, enemy-explosion damage, the item data and
 * the model. On update it reads the target, broadcasts alert events, crossfades the throw
 * animation, and throws only when the target is not the zero vector. A tenth of a second later it
 * announces the grenade and sends a guide event.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcThrowGrend : Action 
    {
        private Animator m_animator;
        private Vector3 m_target;
        private EnemyModel m_enemyModel;
        private Transform m_rhand;
        private Grenades m_gren;
        private SharedInt m_index;
        
        public AcThrowGrend()
        {
        }
        
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_rhand = m_enemyModel.Rhand.transform;
        }
        
        public override void OnStart()
        {
            // A new grenade is created each time the task starts, so each run of the task throws
            // its own instance.
            GameObject gren = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYGRENADE, m_rhand.position, Quaternion.Euler(0, 0, 0));
            m_gren = gren.GetComponent<Grenades>();
            m_gren.initGrenades(m_rhand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData, m_enemyModel);
        }
        
        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            DoAttack();
            return TaskStatus.Success;
        }
        
        private void ScanForTarget()
        {
            SharedVector3 target = Owner.GetVariable("m_rpg_target") as SharedVector3;
            m_target = target.Value;
        }

        private void DoAttack()
        {
            vp_GlobalEvent.Send(EventName.GRENDALERT);
            // The targeted alert carries the value 4 and does not require a receiver, so it is
            // sent even when nothing is listening.
            vp_TargetEvent<int>.Send(m_enemyModel.m_namep, EventName.RPGANDGRENDALERT, 4, vp_TargetEventOptions.DontRequireReceiver);
            m_animator.CrossFade("DownMask.fire_grenade_right4", 0.1f);
            // Vector3.zero counts as no target, which is the value the reset task writes into
            // m_rpg_target. In that case the alerts and animation still play, but nothing is
            // thrown.
            if(m_target != Vector3.zero)
            {   
                m_gren.ThrowGrenades(m_target);
                m_index = Owner.GetVariable("m_rpg_target_index") as SharedInt;

                // The delayed callback captures m_gren, so it reports the grenade thrown in this
                // run.
                TimerUtil.In(0.1f, delegate()
                {
                    vp_GlobalEvent<GameObject>.Send(EventName.GETFIRSTGRENADE, m_gren.gameObject);
                    vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "RpgRight", "");
                });
            }
        }
    }
}
