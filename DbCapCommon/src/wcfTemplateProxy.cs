using System;

namespace DbCapCommon
{
    /// <summary>
    /// Class wcfTemplateProxy
    /// </summary>
    public class wcfTemplateProxy
    {
        /// <summary>
        /// The m_session
        /// </summary>
        private IWCFClient m_session;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="wcfTemplateProxy"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public wcfTemplateProxy(IWCFClient session)
        {
            // The session is stored as given, so a null one fails only when ExtractType is called.
            m_session = session;
        }
    	/// <summary>
    	/// Extracts the type.
    	/// </summary>
    	/// <returns>System.Int32.</returns>
        public int ExtractType()
        {
            return m_session.wcfGetTemplateExtractType();
        }

        }
}
