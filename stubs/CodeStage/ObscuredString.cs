// Stand-in for CodeStage AntiCheat ObscuredString: holds a plain string and behaves as one.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        /// <summary>
        /// The text is kept as a plain string, whereas CodeStage's ObscuredString stores its
        /// characters encrypted; it is never null, because a null string converts to a null
        /// reference instead.
        /// </summary>
        private string m_value;

        private ObscuredString(string value)
        {
            m_value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            if (value == null)
            {
                return null;
            }
            return new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            if (value == null)
            {
                return null;
            }
            return value.m_value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return a.m_value == b.m_value;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !(a == b);
        }

        public bool Equals(ObscuredString other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObscuredString);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public override string ToString()
        {
            return m_value;
        }
    }
}
