/*
 * Defines WCF message contracts for streaming a file with its name, length and user data in
 * headers, and for requesting a document page image by page index and document index. It also
 * defines a data contract that carries an error text.
 */
using System;
using System.ServiceModel;
using System.IO;
using System.Runtime.Serialization;
using DbCapCommon;

namespace DbCapCommon
{
    [MessageContract]
    public class RemoteFileInfo : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public string FileName;
        [MessageHeader(MustUnderstand = true)]
        public long Length;
        /// <summary>
        /// The stream is the only body member, as WCF streamed messages require, so every other
        /// field travels in a header.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public System.IO.Stream FileByteStream;
        [MessageHeader(MustUnderstand = true)]
        public string UserData;
        /// <summary>
        /// Closes and clears the stream only once, so a second Dispose just logs completion.
        /// </summary>
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                FileByteStream.Close();
                FileByteStream = null;
                Globals.LogServerEvent("Server file stream released", true, 1);
            }
            Globals.LogServerEvent("Server file operation complete", true, 1);
        }
    }
    [MessageContract]
    public class DocumentImageRequest
    {
        [MessageBodyMember]
        public int PageIdx;
        [MessageBodyMember]
        public string DocIdx;
        [MessageBodyMember]
        public string FileName;

    }
    [DataContract]
    public class DbCapWCFException
    {
        [DataMember]
        string strMessage;
        public DbCapWCFException(String s)
        {
            strMessage = s;
        }
    }
}
