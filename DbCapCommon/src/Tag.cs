namespace DbCapCommon
{
    /// <summary>
    /// Class Tag
    /// </summary>
    public class Tag
    {
    	/// <summary>
    	/// The m_statusmessage
    	/// </summary>
        private string m_statusmessage = "";
    	/// <summary>
    	/// Gets or sets the value.
    	/// </summary>
    	/// <value>The value.</value>
        public string Value
        {
            // Value, Name and StatusMessage start as empty strings, and Status starts at 0, until
            // they are set.
            get { return m_value; }
            set { m_value = value; }
        }
    	/// <summary>
    	/// Gets or sets the name.
    	/// </summary>
    	/// <value>The name.</value>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    	/// <summary>
    	/// Gets or sets the status.
    	/// </summary>
    	/// <value>The status.</value>
        public int Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        /// <value>The status message.</value>
        public string StatusMessage
        {
            get { return m_statusmessage; }
            set { m_statusmessage = value; }
        }

        #region Data members

        /// <summary>
        /// The m_status
        /// </summary>
        private int m_status;
    	/// <summary>
    	/// The m_value
    	/// </summary>
    	private string m_value;
    	/// <summary>
    	/// The m_name
    	/// </summary>
    	private string m_name;
    	#endregion
    	/// <summary>
    	/// Initializes a new instance of the <see cref="Tag"/> class.
    	/// </summary>
    	public Tag()
        {
            // These defaults let callers compare strings without null checks.
            m_status = 0;
            m_value = "";
            m_name = "";
        }
    }
}
