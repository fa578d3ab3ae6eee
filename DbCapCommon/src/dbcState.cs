using System.Runtime.Serialization;

namespace DbCapCommon
{
    /// <summary>
    /// Class dbcState
    /// </summary>
    [DataContractAttribute()]
    public class dbcState
    {
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        [DataMemberAttribute(IsRequired = false)]
        public int State
        {
            // State is serialized by WCF, but IsRequired is false, so a message without it leaves
            // the value at 0.
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Gets or sets the TBC display message.
        /// </summary>
        /// <value>The TBC display message.</value>
        [DataMemberAttribute(IsRequired = false)]
        public string TbcDisplayMessage
        {
            // Starts as an empty string. A message that leaves this member out keeps whatever
            // value the instance already holds.
            get { return m_tbcdisplaymessage; }
            set { m_tbcdisplaymessage = value; }
        }

        /// <summary>
        /// Gets or sets the on hold display message.
        /// </summary>
        /// <value>The on hold display message.</value>
        [DataMemberAttribute(IsRequired = false)]
        public string OnHoldDisplayMessage
        {
            // Starts as an empty string, like the TBC message, so a reader can use it without a
            // null check unless null is assigned.
            get { return m_onholddisplaymessage; }
            set { m_onholddisplaymessage = value; }
        }

        #region Local data

        /// <summary>
        /// The m_state
        /// </summary>
        private int m_state;
        
        /// <summary>
        /// The m_tbcdisplaymessage
        /// </summary>
        string m_tbcdisplaymessage = "";
        
        /// <summary>
        /// The m_onholddisplaymessage
        /// </summary>
        string m_onholddisplaymessage = "";

        #endregion

    }

}
