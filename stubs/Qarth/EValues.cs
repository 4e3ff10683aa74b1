// Stand-in for the Qarth framework's guarded number types, written for this project from its callers: they just hold the value.
namespace Qarth
{
    public struct EInt
    {
        private int m_Value;

        public EInt(int value)
        {
            m_Value = value;
        }

        public static implicit operator int(EInt v)
        {
            return v.m_Value;
        }

        public static implicit operator EInt(int v)
        {
            return new EInt(v);
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    public struct EFloat
    {
        private float m_Value;

        public EFloat(float value)
        {
            m_Value = value;
        }

        public static implicit operator float(EFloat v)
        {
            return v.m_Value;
        }

        public static implicit operator EFloat(float v)
        {
            return new EFloat(v);
        }

        public override string ToString()
        {
            return m_Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
