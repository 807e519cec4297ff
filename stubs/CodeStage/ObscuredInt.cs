// Stand-in for CodeStage AntiCheat ObscuredInt: holds a plain int and behaves as one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        /// <summary>
        /// The int is kept unencrypted, including after ++ and --, whereas CodeStage's ObscuredInt
        /// stores it encrypted and can report tampering to its cheating detector.
        /// </summary>
        private int m_value;

        private ObscuredInt(int value)
        {
            m_value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.m_value;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt(value.m_value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return new ObscuredInt(value.m_value - 1);
        }

        public bool Equals(ObscuredInt other)
        {
            return m_value.Equals(other.m_value);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt)
            {
                return Equals((ObscuredInt)obj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public int CompareTo(ObscuredInt other)
        {
            return m_value.CompareTo(other.m_value);
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
