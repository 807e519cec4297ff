// Stand-in for the BehaviorDesigner composite and decorator tasks (Sequence, Selector, RandomSelector,
// ParallelSelector, Inverter, ReturnSuccess, Repeater), its Wait action and its SetSharedVector3, which the game's enemy trees (Resources/AI) are built of.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    // A task with child tasks: it wakes them with itself and runs them one at a time, each entered (OnStart) and
    // updated until it ends; a child that ends goes on to the next one in the same frame.
    public abstract class ParentTask : Task
    {
        public List<Task> Children = new List<Task>();
        protected List<int> m_order = new List<int>();
        protected int m_current;
        private bool m_entered;

        public override void OnAwake()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Owner = Owner;
                Children[i].gameObject = gameObject;
                Children[i].transform = transform;
                Children[i].OnAwake();
            }
        }

        public override void OnStart()
        {
            m_order.Clear();
            for (int i = 0; i < Children.Count; i++)
            {
                m_order.Add(i);
            }
            m_current = 0;
            m_entered = false;
        }

        // Runs the current child for this frame.
        protected TaskStatus RunCurrent()
        {
            Task child = Children[m_order[m_current]];
            if (!m_entered)
            {
                m_entered = true;
                child.OnStart();
            }
            TaskStatus status = child.OnUpdate();
            if (status != TaskStatus.Running)
            {
                m_entered = false;
            }
            return status;
        }

        // Runs the children in order until one ends with the status that stops the composite.
        protected TaskStatus RunUntil(TaskStatus stop)
        {
            while (m_current < Children.Count)
            {
                TaskStatus status = RunCurrent();
                if (status == TaskStatus.Running || status == stop)
                {
                    return status;
                }
                m_current++;
            }
            return stop == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    // Succeeds when every child succeeds; fails at the first that fails.
    public class Sequence : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            return RunUntil(TaskStatus.Failure);
        }
    }

    // Succeeds at the first child that succeeds; fails when every child fails.
    public class Selector : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            return RunUntil(TaskStatus.Success);
        }
    }

    // A Selector that tries its children in a random order.
    public class RandomSelector : Selector
    {
        public override void OnStart()
        {
            base.OnStart();
            for (int i = m_order.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                int t = m_order[i];
                m_order[i] = m_order[j];
                m_order[j] = t;
            }
        }
    }

    // Runs all its children each frame: succeeds when one succeeds, fails when all have failed.
    public class ParallelSelector : ParentTask
    {
        private List<bool> m_done = new List<bool>();

        public override void OnStart()
        {
            m_done.Clear();
            for (int i = 0; i < Children.Count; i++)
            {
                m_done.Add(false);
                Children[i].OnStart();
            }
        }

        public override TaskStatus OnUpdate()
        {
            bool running = false;
            for (int i = 0; i < Children.Count; i++)
            {
                if (m_done[i])
                {
                    continue;
                }
                TaskStatus status = Children[i].OnUpdate();
                if (status == TaskStatus.Success)
                {
                    return status;
                }
                m_done[i] = status == TaskStatus.Failure;
                running |= !m_done[i];
            }
            return running ? TaskStatus.Running : TaskStatus.Failure;
        }
    }

    // Turns its child's success into failure and failure into success.
    public class Inverter : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus status = RunCurrent();
            if (status == TaskStatus.Running)
            {
                return status;
            }
            return status == TaskStatus.Success ? TaskStatus.Failure : TaskStatus.Success;
        }
    }

    // Succeeds whenever its child ends.
    public class ReturnSuccess : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            return RunCurrent() == TaskStatus.Running ? TaskStatus.Running : TaskStatus.Success;
        }
    }

    // Runs its child count times (or for ever), once a frame at most; succeeds after the last run.
    public class Repeater : ParentTask
    {
        public SharedInt count = new SharedInt();
        public SharedBool repeatForever = new SharedBool();
        private int m_runs;

        public override void OnStart()
        {
            base.OnStart();
            m_runs = 0;
        }

        public override TaskStatus OnUpdate()
        {
            if (RunCurrent() != TaskStatus.Running)
            {
                m_runs++;
                if (!repeatForever.Value && m_runs >= count.Value)
                {
                    return TaskStatus.Success;
                }
            }
            return TaskStatus.Running;
        }
    }

    // Runs for waitTime seconds of game time, then succeeds.
    public class Wait : Action
    {
        public SharedFloat waitTime = new SharedFloat();
        private float m_end;

        public override void OnStart()
        {
            m_end = Time.time + waitTime.Value;
        }

        public override TaskStatus OnUpdate()
        {
            return Time.time >= m_end ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    // BehaviorDesigner's SetSharedVector3: sets a tree variable to a value.
    public class SetSharedVector3 : Action
    {
        public SharedVector3 targetValue = new SharedVector3();
        public SharedVector3 targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }
    }
}
