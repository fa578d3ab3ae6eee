namespace DbCapClient
{
    /// <summary>
    /// One option of a drop-down list: an id and its value. The drop-down binds to the public
    /// properties, ID first and Value second.
    /// </summary>
    public class Record
    {
        string m_id = "";
        string m_value = "";

        public Record(string value, string id)
        {
            m_value = value;
            m_id = id;
        }

        public string ID { get { return m_id; } }
        public string Value { get { return m_value; } }
    }
}
