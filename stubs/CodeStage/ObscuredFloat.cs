// Stand-in for CodeStage AntiCheat ObscuredFloat: holds a plain float and behaves as one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        /// <summary>
        /// The float is kept unencrypted, so a memory scanner sees the real number, whereas
        /// CodeStage's ObscuredFloat stores it encrypted and can report tampering to its cheating
        /// detector.
        /// </summary>
        private float m_value;

        private ObscuredFloat(float value)
        {
            m_value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.m_value;
        }

        public bool Equals(ObscuredFloat other)
        {
            return m_value.Equals(other.m_value);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat)
            {
                return Equals((ObscuredFloat)obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public int CompareTo(ObscuredFloat other)
        {
            return m_value.CompareTo(other.m_value);
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
