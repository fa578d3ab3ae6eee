/*
 * Holds one condition as five values: a name, a type, an operation, a value and a coerce flag. The
 * class stores and returns them and never checks or interprets them.
 */
using System;

namespace DbCapClient
{
    public class Condition
    {
        String m_name = "";
        String m_value = "";
        String m_operation = "";
        String m_type = "";
        Boolean m_coerce = false;

        public Condition()
        {
        }
        /// <summary>
        /// The parameters come in the order name, type, coerce, operation, value. Callers must
        /// follow this order, since three of them are plain strings and a swap would still compile.
        /// </summary>
        public Condition(String name,String type,Boolean coerce,String operation,String value)
        {
            m_name = name;
            m_operation = operation;
            m_value = value;
            m_type = type;
            m_coerce = coerce;
        }
        public Boolean Coerce
        {
            get { return m_coerce; }
            set { m_coerce = value; }
        }
        public String Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public String Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        public String Operation
        {
            get { return m_operation; }
            set { m_operation = value; }
        }
     }
}
