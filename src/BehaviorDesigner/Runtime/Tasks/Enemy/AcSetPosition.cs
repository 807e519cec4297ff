/*
 * Snaps this object onto a target. If the shared transform is set, it copies that transform's
 * position and rotation; otherwise it moves to the shared vector position and resets rotation to
 * zero. The move happens in one update, and the task then succeeds.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Common")]
    public class AcSetPosition : Action 
    {
        [SerializeField]
        private SharedTransform m_target;
        [SerializeField]
        private SharedVector3 m_targetPos;
        private Transform m_transform;

        public AcSetPosition()
        {
        }
        
        public override void OnAwake()
        {
            m_transform = transform;
        }
        
        public override void OnStart()
        {
        }
        
        public override TaskStatus OnUpdate()
        {
            // The transform takes priority and the vector is only a fallback, so m_target must be
            // null for m_targetPos to apply.
            if(m_target.Value != null)
            {
                m_transform.position = m_target.Value.position;
                m_transform.eulerAngles = m_target.Value.eulerAngles;
            }
            else
            {
                m_transform.position = m_targetPos.Value;
                m_transform.eulerAngles = Vector3.zero;
            }
            
            return TaskStatus.Success;
        }
    }
}
