/*
 * Declares a separate WCF contract, requiring a session, with only the file get and put
 * operations, whose signatures and fault contracts match those in IWCFClient.
 */
using System.ServiceModel;

namespace DbCapCommon
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IWCFFileTransfer
    {
        [OperationContract]
        [FaultContract(typeof(DbCapWCFException))]
        RemoteFileInfo wcfGetFile(DocumentImageRequest pageidx);

        [OperationContract]
        [FaultContract(typeof(DbCapWCFException))]
        void wcfPutFile(RemoteFileInfo info);
    }
}
