using System.Collections.Generic;
using UnityEngine;

namespace NS_AI
{
    /// <summary>
    /// The enemy behaviour trees, one external behaviour per enemy type
    /// (Resources/AI/enemy_&lt;type&gt;), loaded once and shared by every enemy of that type.
    /// </summary>
    public class AIBehaviorTreeCache
    {
        private static AIBehaviorTreeCache m_instance;

        private Dictionary<int, Object> m_trees = new Dictionary<int, Object>();

        public static AIBehaviorTreeCache Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new AIBehaviorTreeCache();
                }
                return m_instance;
            }
        }

        public void CreateOneType(int enemyType)
        {
            if (!m_trees.ContainsKey(enemyType))
            {
                // The tree asset is kept as text: its task list is read into an external behaviour.
                TextAsset asset = Resources.Load<TextAsset>("AI/enemy_" + enemyType);
                m_trees[enemyType] = asset == null ? null : BehaviorDesigner.Runtime.ExternalBehavior.Parse("enemy_" + enemyType, asset.text);
            }
        }

        public object Get(int enemyType)
        {
            CreateOneType(enemyType);
            return m_trees[enemyType];
        }
    }
}
