/*
 * Static helpers that move files between the client and the WCF service. They work over whichever
 * session object wcfClientService produced: either a dedicated IWCFFileTransfer channel or the
 * combined IWCFClient channel. Downloads send a DocumentImageRequest and copy the returned stream
 * to a local file, and uploads wrap a local stream in RemoteFileInfo with the document id in
 * UserData. Each method reports failure through the ref message and a false or null result.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.IO;
using System.ServiceModel.Channels;

namespace DbCapCommon
{
    /// <summary>
    /// Class FileTransfer
    /// </summary>
    public class FileTransfer
    {
        /// <summary>
        /// Tries the download image.
        /// </summary>
        /// <param name="objsession">The objsession.</param>
        /// <param name="docidx">The docidx.</param>
        /// <param name="pageidx">The pageidx.</param>
        /// <param name="name">The name.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns>DbCapCommon.RemoteFileInfo.</returns>
        private static RemoteFileInfo TryDownloadImage(object objsession, string docidx, int pageidx, string name, ref string strerrmsg)
        {
            RemoteFileInfo fileinfo = null;
            // The request carries the document index, page index and file name that identify the
            // image on the service side.
            DocumentImageRequest request = new DocumentImageRequest();
            request.PageIdx = pageidx;
            request.FileName = name;
            request.DocIdx = docidx;
            try
            {
            // Dispatches on the runtime type of the session. When ConnectWcf opened a separate
            // file channel it is an IWCFFileTransfer, and otherwise it is the shared IWCFClient.
            if (objsession is IWCFFileTransfer)
            {
                IWCFFileTransfer client = ((IWCFFileTransfer)objsession);
                fileinfo = client.wcfGetFile(request);
            }
            else
            {
                // A session that implements neither interface throws InvalidCastException, which
                // the catch below turns into a null result.
                IWCFClient client = ((IWCFClient)objsession);
                fileinfo = client.wcfGetFile(request);
            }
            return fileinfo;
            }
            catch (Exception ex)
            {
                // Only the exception message is kept. Nothing is logged here.
                strerrmsg = ex.Message;
                return null;
            }
            
        }
        /// <summary>
        /// Downloads the page.
        /// </summary>
        /// <param name="objsession">The objsession.</param>
        /// <param name="docidx">The docidx.</param>
        /// <param name="pageidx">The pageidx.</param>
        /// <param name="name">The name.</param>
        /// <param name="targetname">The targetname.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool DownloadPage(object objsession, 
            string docidx, int pageidx, string name, string targetname, ref string strerrmsg)
        {
            Globals.LogClientDebugMessage("About to download file");
            RemoteFileInfo fileinfo = FileTransfer.TryDownloadImage(objsession, docidx, pageidx, name, ref strerrmsg);
            // strerrmsg is only set when the call threw. If the service itself returned null, the
            // caller gets false with the message unchanged.
            if(fileinfo == null) return false;

            // FileMode.Create overwrites any existing target. Exceptions while creating or copying
            // propagate to the caller because they are not caught here.
            using (FileStream targetStream = new FileStream(targetname, FileMode.Create))
            {
                // The remote stream is copied into the file, which the using block closes
                // afterwards.
                Globals.CopyTo(fileinfo.FileByteStream, targetStream);
            }
            Globals.LogClientDebugMessage("Successfully downloaded file");
            return true;
        }
        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docid">The docid.</param>
        /// <param name="sourcename">The sourcename.</param>
        /// <param name="targetref">The targetref.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool UploadFile(object session, int docid, string sourcename, string targetref, ref string strerrmsg)
        {
            Globals.LogClientDebugMessage("About to upload file");
            RemoteFileInfo fileinfo = new RemoteFileInfo();
            fileinfo.FileName = targetref;
            // Checked before opening so that a missing source gives a readable message containing
            // the path rather than an exception.
            if (File.Exists(sourcename) == false)
            {
                strerrmsg = "Cannot find source file " + sourcename;
                return false;
            }

            try
            {
                // The stream stays open only for the duration of wcfPutFile and is disposed when
                // the using block ends, so the transfer must finish inside that call.
                using (Stream fs = new FileStream(sourcename, FileMode.Open))
                {
                    fileinfo.FileByteStream = fs;
                    fileinfo.Length = fs.Length;
                    // The document id travels as a decimal string, for example 42 becomes "42".
                    fileinfo.UserData = docid.ToString();
                    if (session is IWCFFileTransfer)
                    {
                        IWCFFileTransfer client = ((IWCFFileTransfer)session);
                        client.wcfPutFile(fileinfo);
                    }
                    else
                    {
                        IWCFClient client = ((IWCFClient)session);
                        client.wcfPutFile(fileinfo);
                    }
                    Globals.LogClientDebugMessage("Successfully uploaded file");
                    return true;
                }

            }
            catch (Exception ex)
            {
                strerrmsg = "File upload failed, " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docid">The docid.</param>
        /// <param name="fs">The fs.</param>
        /// <param name="targetref">The targetref.</param>
        /// <param name="strerrmsg">The strerrmsg.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool UploadFile(object session, int docid, FileStream fs, string targetref, ref string strerrmsg)
        {
            Globals.LogClientDebugMessage("About to upload file");
            RemoteFileInfo fileinfo = new RemoteFileInfo();
            fileinfo.FileName = targetref;

            try
            {
                // The caller owns this stream: it is neither rewound nor disposed here. Length
                // reports the whole stream size, and a null stream throws inside the try, so the
                // method returns false.
                Stream remoteStream = fs;

                fileinfo.FileByteStream = remoteStream;
                fileinfo.Length = remoteStream.Length;
                fileinfo.UserData = docid.ToString();
                if (session is IWCFFileTransfer)
                {
                    IWCFFileTransfer client = ((IWCFFileTransfer)session);
                    client.wcfPutFile(fileinfo);
                }
                else
                {
                    IWCFClient client = ((IWCFClient)session);
                    client.wcfPutFile(fileinfo);
                }
                Globals.LogClientDebugMessage("Successfully uploaded file");
                return true;

            }
            catch (Exception ex)
            {
                strerrmsg = "File upload failed, " + ex.Message;
                return false;
            }
        }

    }
}
