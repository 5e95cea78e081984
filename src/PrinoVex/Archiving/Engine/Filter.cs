namespace PrinoVex.Archiving.Engine
{
    /// <summary>
    /// Comparison of a Filter, written by DataAccessLayer.prepareFilter as =, >, >=, <, <= or <>.
    /// </summary>
    public enum Operator
    {
        EQUALTO,
        GREATERTHAN,
        GREATERTHANEQUALTO,
        LESSTHAN,
        LESSTHANEQUALTO,
        NOTEQUALTO
    }

    /// <summary>
    /// One field and value for DataAccessLayer.CreateRecord (the value to insert) and
    /// prepareFilter (a condition on the field).
    /// </summary>
    public class Filter
    {
        private string m_FieldName;
        private object m_Value;
        private Operator m_Operator;

        public string FieldName
        {
            get
            {
                return m_FieldName;
            }
            set
            {
                m_FieldName = value;
            }
        }

        public object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        public Operator Operator
        {
            get
            {
                return m_Operator;
            }
            set
            {
                m_Operator = value;
            }
        }
    }
}
