// Stand-in for the BehaviorDesigner runtime tasks (Task, Action, Conditional, TaskStatus, TaskCategoryAttribute), written from the game's tasks.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success,
        Running
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TaskCategoryAttribute : System.Attribute
    {
        public TaskCategoryAttribute(string category)
        {
        }
    }

    // One step of a tree: OnAwake once when the tree loads, OnStart when entered, OnUpdate each frame until it ends.
    public abstract class Task
    {
        public Behavior Owner;
        public GameObject gameObject;
        public Transform transform;

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        protected T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        protected static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Object.Instantiate(original, position, rotation);
        }

        protected static void Destroy(Object obj, float delay)
        {
            Object.Destroy(obj, delay);
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }
}
