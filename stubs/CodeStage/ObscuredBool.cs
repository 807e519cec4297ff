// Stand-in for CodeStage AntiCheat ObscuredBool: holds a plain bool and behaves as one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>, IComparable<ObscuredBool>
    {
        /// <summary>
        /// The bool is kept as is in memory, whereas CodeStage's ObscuredBool stores it encrypted
        /// and can report tampering to its cheating detector.
        /// </summary>
        private bool m_value;

        private ObscuredBool(bool value)
        {
            m_value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.m_value;
        }

        public bool Equals(ObscuredBool other)
        {
            return m_value.Equals(other.m_value);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredBool)
            {
                return Equals((ObscuredBool)obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public int CompareTo(ObscuredBool other)
        {
            return m_value.CompareTo(other.m_value);
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
