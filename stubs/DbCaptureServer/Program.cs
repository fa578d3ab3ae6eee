// Stand-in for the DbCapture capture server: hosts DbCapCommon.IWCFClient on net.tcp (security None,
// one service object per client session) at net.tcp://localhost:<port>/DbCaptureWCF, default port 31450;
// the separate file channel (IWCFFileTransfer) the client opens when UseSeparateChannel is set is on port + 1.
// Usage: mono DbCaptureServer.exe [port] [samplefolder]
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using DbCapCommon;

namespace DbCaptureServer
{
    class Program
    {
        static int Main(string[] args)
        {
            int port = 31450;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: DbCaptureServer.exe [port] [samplefolder]");
                return 2;
            }
            string exefolder = AppDomain.CurrentDomain.BaseDirectory;
            string sample = args.Length > 1 ? args[1] : Path.Combine(exefolder, "sample");
            string pages = Path.Combine(Path.GetTempPath(), "DbCaptureServer", port.ToString());

            ServerState.Load(sample, pages);

            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = 100000000;
            binding.ReaderQuotas.MaxArrayLength = 100000000;
            binding.ReaderQuotas.MaxStringContentLength = 100000000;
            ServiceHost host = new ServiceHost(typeof(CaptureService));
            host.AddServiceEndpoint(typeof(IWCFClient), binding, "net.tcp://localhost:" + port + "/DbCaptureWCF");
            host.Open();
            ServiceHost filehost = new ServiceHost(typeof(CaptureService));
            filehost.AddServiceEndpoint(typeof(IWCFFileTransfer), binding, "net.tcp://localhost:" + (port + 1) + "/DbCaptureWCF");
            try
            {
                filehost.Open();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("File channel on port " + (port + 1) + " not opened: " + ex.Message);
            }
            Console.WriteLine("DbCaptureServer version " + ServerState.Version + " listening on net.tcp://localhost:" + port + "/DbCaptureWCF");
            Console.WriteLine(ServerState.Profiles.Count + " profiles, " + ServerState.Queue.Count + " documents loaded from " + sample);
            Console.Out.Flush();

            // Runs until stdin closes or a line "quit" arrives; killed processes simply stop.
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            if (line == null)
                Thread.Sleep(Timeout.Infinite);
            host.Close();
            return 0;
        }
    }
}
