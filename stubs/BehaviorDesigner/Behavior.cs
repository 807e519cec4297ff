// Stand-in for the BehaviorDesigner Behavior and BehaviorTree components: run the tasks of their ExternalBehavior in sequence, one frame at a time, and keep the tree's variables.
// A tree a scene or prefab object carries (in Unity, serialized on the component) is given by the layout as m_treeText, a text
// in ExternalBehavior's form (e.g. res:AI/cannon): it is read when the object wakes and starts whenever the object is enabled.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        private ExternalBehavior m_externalBehavior;
        private List<Task> m_tasks = new List<Task>();
        private List<SharedVariable> m_variables = new List<SharedVariable>();
        private bool m_awake;
        private bool m_running;
        private int m_current;
        private bool m_entered;

        public TextAsset m_treeText;

        private void Awake()
        {
            if (m_treeText != null && m_externalBehavior == null)
            {
                ExternalBehavior = ExternalBehavior.Parse(m_treeText.name, m_treeText.text);
            }
        }

        private void OnEnable()
        {
            if (m_treeText != null)
            {
                EnableBehavior();
            }
        }

        // Setting a definition gives this tree its own copy of its variables and tasks; they wake on the next EnableBehavior.
        public ExternalBehavior ExternalBehavior
        {
            get { return m_externalBehavior; }
            set
            {
                m_externalBehavior = value;
                m_running = false;
                m_awake = false;
                m_tasks = new List<Task>();
                m_variables = new List<SharedVariable>();
                if (value != null)
                {
                    m_variables = ExternalBehavior.CopyVariables(value.Variables);
                    m_tasks = value.CreateTasks(this);
                }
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

        // Sets the named variable; a name the tree lacks gets a new variable of the value's type.
        public void SetVariableValue(string name, object value)
        {
            SharedVariable v = GetVariable(name);
            if (v == null)
            {
                v = NewVariable(value);
                if (v == null)
                {
                    return;
                }
                v.Name = name;
                m_variables.Add(v);
            }
            v.SetValue(value);
        }

        private static SharedVariable NewVariable(object value)
        {
            if (value is int)
            {
                return new SharedInt();
            }
            if (value is float)
            {
                return new SharedFloat();
            }
            if (value is bool)
            {
                return new SharedBool();
            }
            if (value is string)
            {
                return new SharedString();
            }
            if (value is Vector3)
            {
                return new SharedVector3();
            }
            if (value is Transform)
            {
                return new SharedTransform();
            }
            if (value is GameObject)
            {
                return new SharedGameObject();
            }
            return null;
        }

        // Starts the tree from its first task (waking the tasks the first time).
        public void EnableBehavior()
        {
            if (!m_awake)
            {
                m_awake = true;
                for (int i = 0; i < m_tasks.Count; i++)
                {
                    m_tasks[i].Owner = this;
                    m_tasks[i].gameObject = gameObject;
                    m_tasks[i].transform = transform;
                    m_tasks[i].OnAwake();
                }
            }
            m_running = true;
            m_current = 0;
            m_entered = false;
        }

        // Stops the tree; the next EnableBehavior starts it again from the first task.
        public void DisableBehavior()
        {
            m_running = false;
        }

        // Runs the tasks in order: each is entered (OnStart) and updated until it ends; a success goes on to the
        // next one in the same frame, a failure or the end of the list starts the tree over on the next frame.
        private void Update()
        {
            if (!m_running || m_tasks.Count == 0)
            {
                return;
            }
            while (m_running && m_current < m_tasks.Count)
            {
                Task task = m_tasks[m_current];
                if (!m_entered)
                {
                    m_entered = true;
                    task.OnStart();
                }
                TaskStatus status = task.OnUpdate();
                if (status == TaskStatus.Running)
                {
                    return;
                }
                m_entered = false;
                if (status == TaskStatus.Failure)
                {
                    m_current = 0;
                    return;
                }
                m_current++;
            }
            m_current = 0;
        }
    }

    public class BehaviorTree : Behavior
    {
    }
}
