/*
 * Writes the inspector bool m_active into the owning tree's variable named by m_variable, then
 * succeeds in the same update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcSetVariable : Action 
    {
        public string m_variable = string.Empty;
        public bool m_active = false;

        public AcSetVariable()
        {
        }
        
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue(m_variable, m_active);
            return TaskStatus.Success;
        }
    }
}
