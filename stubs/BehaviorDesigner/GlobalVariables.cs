// Stand-in for the BehaviorDesigner GlobalVariables: the variables every tree shares, read once from Resources/BehaviorDesignerGlobalVariables (the "var" lines of ExternalBehavior's text form).
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class GlobalVariables
    {
        private static GlobalVariables m_instance;
        private List<SharedVariable> m_variables;

        public static GlobalVariables Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GlobalVariables();
                    TextAsset text = Resources.Load<TextAsset>("BehaviorDesignerGlobalVariables");
                    m_instance.m_variables = ExternalBehavior.ParseVariables(text != null ? text.text : string.Empty);
                }
                return m_instance;
            }
        }

        public SharedVariable GetVariable(string name)
        {
            for (int i = 0; i < m_variables.Count; i++)
            {
                if (m_variables[i].Name == name)
                {
                    return m_variables[i];
                }
            }
            return null;
        }
    }
}
