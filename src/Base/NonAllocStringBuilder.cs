using System.Text;

namespace Base
{
    /// <summary>
    /// A reusable builder for keys and table column names: one buffer of the given capacity,
    /// cleared and refilled by the caller. GetStringNonAlloc hands back the same string object
    /// while the text is unchanged; GetString and GetFixedString always make a new string.
    /// </summary>
    public class NonAllocStringBuilder
    {
        private StringBuilder m_builder;
        private string m_cache;
        private bool m_dirty = true;

        public NonAllocStringBuilder(int capacity)
        {
            m_builder = new StringBuilder(capacity);
        }

        public void Clear()
        {
            if (m_builder.Length > 0)
            {
                m_builder.Length = 0;
                m_dirty = true;
            }
        }

        public NonAllocStringBuilder Append(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                m_builder.Append(value);
                m_dirty = true;
            }
            return this;
        }

        public NonAllocStringBuilder Append(int value)
        {
            m_builder.Append(value);
            m_dirty = true;
            return this;
        }

        public string GetString()
        {
            return m_builder.ToString();
        }

        public string GetFixedString()
        {
            return m_builder.ToString();
        }

        public string GetStringNonAlloc()
        {
            if (m_dirty || m_cache == null)
            {
                m_cache = m_builder.ToString();
                m_dirty = false;
            }
            return m_cache;
        }
    }
}
