/*
 * Opens WCF client channels to the capture service over HTTP, HTTPS or net.tcp, each addressed at
 * /DbCaptureWCF on the given server and port. Every Connect method returns the session channel and
 * the file-transfer channel through ref parameters and also keeps them in m_session and
 * m_filetransfer, which Close later shuts down. It then calls wcfGetVersion as a first round trip.
 * Only the net.tcp path can use a second channel for files, on port+1, depending on a stored
 * setting; the other paths share one channel for both.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace DbCapCommon
{
    /// <summary>
    /// Class wcfClientService
    /// </summary>
    public class wcfClientService
    {
        /// <summary>
        /// Connects the WCF HTTP.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="objsession">The objsession.</param>
        /// <param name="objfilesession">The objfilesession.</param>
        /// <param name="port">The port.</param>
        /// <param name="version">The version.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool ConnectWcfHttp(string serverName, ref object objsession, ref object objfilesession, int port, ref int version, ref string strerrmsg)
        {
            try
            {
                Uri url = new Uri("http://" + serverName + ":" + port + "/" + Alias);
                // The binding settings come from the named entry in the application configuration.
                // A missing entry throws, and the catch below handles it.
                WSHttpBinding ws = new WSHttpBinding("wsHttpBindingConfiguration");

                EndpointAddress endPointAccess = new EndpointAddress(url);

                 ChannelFactory<IWCFClient> cfClient = new ChannelFactory<IWCFClient>(ws, endPointAccess);

                objsession = cfClient.CreateChannel();
                // HTTP offers no separate file channel, so file transfers use the session channel
                // as an IWCFClient.
                objfilesession = objsession;
                m_session = objsession;
                m_filetransfer = objfilesession;
                // The first real call over the channel, so an unreachable server usually shows up
                // here instead of in CreateChannel.
                version = ((IWCFClient)m_session).wcfGetVersion();
                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                // Both outputs are nulled so that callers never receive a half-opened pair.
                objsession = null;
                objfilesession = null;
                return false;
            }
        }

        /// <summary>
        /// Connects the WCF HTTPS.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="objsession">The objsession.</param>
        /// <param name="objfilesession">The objfilesession.</param>
        /// <param name="port">The port.</param>
        /// <param name="version">The version.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool ConnectWcfHttps(string serverName, ref object objsession, ref object objfilesession, int port, ref int version, ref string strerrmsg)
        {
            try
            {
                // The handler is added to the process-wide callback, and it is added again on
                // every call to this method.
                System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(IgnoreCertificateErrorHandler);

                Uri url = new Uri("https://" + serverName + ":" + port + "/" + Alias);
                // HTTPS reads a custom binding, again by name, from configuration.
                CustomBinding ws = new CustomBinding("customHttpsBindingConfiguration");

                EndpointAddress endPointAccess = new EndpointAddress(url);

                ChannelFactory<IWCFClient> cfClient = new ChannelFactory<IWCFClient>(ws, endPointAccess);

                objsession = cfClient.CreateChannel();
                objfilesession = objsession;
                m_session = objsession;
                m_filetransfer = objfilesession;
                version = ((IWCFClient)m_session).wcfGetVersion();
                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                objsession = null;
                objfilesession = null;
                return false;
            }
        }

        /// <summary>
        /// Despite its name, this handler accepts a certificate only when there are no SSL policy
        /// errors, so any error leads to rejection.
        /// </summary>
        public static bool IgnoreCertificateErrorHandler(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        

        /// <summary>
        /// A path segment shared by every endpoint address built in this class.
        /// </summary>
        private const string Alias = "DbCaptureWCF";

        /// <summary>
        /// The m_session
        /// </summary>
        private object m_session;

        /// <summary>
        /// The m_filetransfer
        /// </summary>
        private object m_filetransfer;

       /// <summary>
       /// Connects the WCF.
       /// </summary>
       /// <param name="servername">The servername.</param>
       /// <param name="objsession">The objsession.</param>
       /// <param name="objfilesession">The objfilesession.</param>
       /// <param name="port">The port.</param>
       /// <param name="version">The version.</param>
       /// <param name="strerrmsg">The strerrmsg.</param>
       /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
       public bool ConnectWcf(string servername, ref object objsession, ref object objfilesession, int port, ref int version, ref string strerrmsg)
        {
            string baseAddress = "net.tcp://" + servername + ":" + port.ToString() + "/" + Alias;
            string basefileAddress = "net.tcp://" + servername + ":" + (port + 1).ToString() + "/" + Alias;

            try
            {
                EndpointAddress endPointAccess = new EndpointAddress(new Uri(baseAddress));
                // Binding and behaviour come from the endpoint configuration named in the first
                // argument.
                ChannelFactory<IWCFClient> cfClient = new ChannelFactory<IWCFClient>("DbCaptureLib.WCFClient", endPointAccess);
                objsession = cfClient.CreateChannel();

                // Only the exact string "0" keeps a single channel. Any other returned value opens
                // the second channel.
                string UseSeparateChannel = QuaneRo.RegEdit.GetSetting("HKEY_LOCAL_MACHINE\\SOFTWARE\\ElviRa\\DbCapture\\Settings", "UseSeparateChannel", "0");
                //if pre 4.1 session channel also supports filetransfer
                if (UseSeparateChannel == "0")
                {
                    objfilesession = objsession;
                }
                // else open a second connection on the new one
                else
                {
                    EndpointAddress endPointFileAccess = new EndpointAddress(new Uri(basefileAddress));
                    ChannelFactory<IWCFFileTransfer> cfFiles = new ChannelFactory<IWCFFileTransfer>("DbCaptureLib.WCFFileTransfer", endPointFileAccess);
                    // A separate IWCFFileTransfer channel, which the FileTransfer helpers detect
                    // by type.
                    objfilesession = cfFiles.CreateChannel();
                }
                m_session = objsession;
                m_filetransfer = objfilesession;
                version = ((IWCFClient)m_session).wcfGetVersion();
                return true;
            }
            catch (Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                objsession = null;
                objfilesession = null;
                return false;
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            if (m_session != null)
            {
                // Channels in the Faulted state are skipped, because closing one throws in WCF. No
                // Abort is issued for them either.
                if (((ICommunicationObject)m_session).State != CommunicationState.Faulted)
                {
                    ((ICommunicationObject)m_session).Close();
                }
            }
            if (m_filetransfer != null)
            {
                if (((ICommunicationObject)m_filetransfer).State != CommunicationState.Faulted)
                {
                    ((ICommunicationObject)m_filetransfer).Close();
                }
            }
            // The fields are cleared whether or not the channels were closed, so a second Close
            // does nothing.
            m_session = null;
            m_filetransfer = null;
            
        }

        #region local functions and setters

        /// <summary>
        /// Connects the WCFX.
        /// </summary>
        /// <param name="servername">The servername.</param>
        /// <param name="port">The port.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns>System.Object.</returns>
        private static object ConnectWcfx(string servername, int port, ref string strerrmsg)
        {
            string baseAddress = "net.tcp://" + servername + ":" + port.ToString() + "/" + Alias;
            object wcfclient=null;
            try
            {
                EndpointAddress endPointAccess = new EndpointAddress(new Uri(baseAddress));
                NetTcpBinding netTcpBinding = new NetTcpBinding();
                netTcpBinding.Security.Mode = SecurityMode.None;
                netTcpBinding.TransferMode = TransferMode.Buffered;
                netTcpBinding.MaxReceivedMessageSize = 100000000;
                netTcpBinding.MaxConnections = 100;

                ChannelFactory<IWCFClient> cfClient = new ChannelFactory<IWCFClient>(netTcpBinding, endPointAccess);

                wcfclient = cfClient.CreateChannel();

                return wcfclient;
            }
            catch(Exception ex)
            {
                strerrmsg = Globals.FormattedErrorMessage(ex);
                return null;
            }
        }


        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>The session.</value>
        public object Session
        {
            get { return m_session; }
            // Close acts on whatever is stored here, so a value assigned here must be an
            // ICommunicationObject, or Close will throw.
            set { m_session = value; }
        }
        /// <summary>
        /// Gets or sets the file transfer.
        /// </summary>
        /// <value>The file transfer.</value>
        public object FileTransfer
        {
            get { return m_filetransfer; }
            // The same rule applies to the file channel that Close shuts down.
            set { m_filetransfer = value; }
        }
        #endregion
    }
}
