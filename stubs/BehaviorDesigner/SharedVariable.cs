// Stand-in for the BehaviorDesigner shared variables (SharedVariable, SharedVariable<T> and the built-in SharedInt, SharedFloat, SharedBool, SharedString, SharedVector3, SharedTransform, SharedGameObject).
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name;

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        /// <summary>
        /// Value reads and writes mValue directly, whereas Behavior Designer can also map a shared
        /// variable to a component property through getter and setter delegates, which this stub
        /// does not support.
        /// </summary>
        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        // Takes a value of the variable's type; numbers of another type are converted.
        public override void SetValue(object value)
        {
            if (value == null)
            {
                mValue = default(T);
            }
            else if (value is T)
            {
                mValue = (T)value;
            }
            else
            {
                mValue = (T)Convert.ChangeType(value, typeof(T));
            }
        }

        public override string ToString()
        {
            return mValue == null ? "(null)" : mValue.ToString();
        }
    }

    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
    }

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
    }

    [Serializable]
    public class SharedString : SharedVariable<string>
    {
    }

    [Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    [Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
    }
}
