/*
 * Creates the effect whose id is in m_effectID under this object's transform, then shows or hides
 * it according to m_IsShow, passing 0 as the second argument. One CommomEffect helper is built at
 * awake and reused, so each update calls CreateEffect on the same instance.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class ShowEffect : Action
    {
        private CommomEffect m_effect;
       
        [SerializeField]
        public bool m_IsShow;

        [SerializeField]
        public SharedInt m_effectID;

        public ShowEffect()
        {
        }

        public override void OnAwake()
        {
            m_effect = new CommomEffect();
        }

        public override TaskStatus OnUpdate()
        {
            m_effect.CreateEffect(this.transform, m_effectID.Value);
            m_effect.ShowEffect(m_IsShow, 0f);

            return TaskStatus.Success;
        }

    }
}
