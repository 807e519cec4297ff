using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Shared behavior-tree variable holding a list of strings (an enemy's skill ids, "m_lskillIds").
    /// </summary>
    [System.Serializable]
    public class SharedListStr : SharedVariable<List<string>>
    {
        public SharedListStr()
        {
            mValue = new List<string>();
        }
    }
}
