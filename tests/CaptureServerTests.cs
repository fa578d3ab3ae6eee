using System;
using System.Collections.Generic;
using DbCapCommon;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// DbCapCommon's connection and document calls against the capture server stand-in, started as
    /// a child process on a free port.
    /// </summary>
    [Collection("Sequential")]
    public class CaptureServerTests
    {
        static string TagValue(string[] docdata, string tag)
        {
            return docdata[Array.IndexOf(docdata, tag) + 2];
        }

        [Fact]
        public void ConnectWcf_ReachesTheServerAndReadsItsVersion()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Connect(ref version);
                string err = "";
                Assert.True(version >= 107);
                Assert.Equal(version, ClientIf.TryGetVersion(session, ref err));
            }
        }

        [Fact]
        public void LicenceValidation_IsRefused()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Connect(ref version);
                string licence = "", company = "", err = "";
                bool linelevel = true, ocr = true, pdf = true;
                Assert.Equal(0, ClientIf.TryLicenceValidation3(session, ref licence, ref company, ref linelevel, ref ocr, ref pdf, ref err));
                Assert.False(ClientIf.ConnectionFaulted);
                Assert.False(string.IsNullOrEmpty(err));
                Assert.False(ocr || linelevel);
            }
        }

        [Fact]
        public void AcceptedDocument_LeavesTheQueueAndTheNextOpenGivesAnother()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Connect(ref version);
                string err = "", reject = "", state = "", profilename = "INVOICES";
                int sid = 0, perms = 0, docid = 0;
                Assert.True(ClientIf.TryFileLogon(session, "alice", "Capture#2026", ref sid, ref perms, ref err) && sid > 0, err);
                Assert.True(ClientIf.TryfileSelectProfile(session, ref profilename, ref err), err);

                List<string[]> pages = new List<string[]>();
                string[] profile = null;
                Assert.Equal(1, ClientIf.TryOpenFirstAvailableDocument(session, ref docid, ref pages, ref profile, "1", ref state, false, ref reject, ref err));
                int firstdoc = docid;
                wcfDocumentProxy doc = new wcfDocumentProxy((IWCFClient)session);

                // An invalid invoice number is an error after validation, and accept is refused.
                Assert.True(ClientIf.TrySetTagsValues(doc, new string[] { "InvoiceNo", "0", "12345" }, ref err), err);
                Assert.True(ClientIf.TryCheck(doc, ref err), err);
                string[] data;
                Assert.True(ClientIf.TryGetDocumentDataEx(doc, out data, ref err), err);
                Assert.Equal("2", data[2]);
                Assert.Equal(4, ClientIf.TryAccept(doc, 0, ref reject, ref err));

                Assert.True(ClientIf.TrySetTagsValues(doc, new string[] { "InvoiceNo", "0", "INV-0042" }, ref err), err);
                Assert.True(ClientIf.TryCheck(doc, ref err), err);
                Assert.True(ClientIf.TryGetDocumentDataEx(doc, out data, ref err), err);
                Assert.Equal("0", data[2]);
                Assert.Equal("INV-0042", TagValue(data, "InvoiceNo"));
                Assert.Equal(5, ClientIf.TryAccept(doc, 0, ref reject, ref err));

                Assert.Equal(1, ClientIf.TryOpenFirstAvailableDocument(session, ref docid, ref pages, ref profile, "1", ref state, false, ref reject, ref err));
                Assert.NotEqual(firstdoc, docid);
            }
        }

        [Fact]
        public void CallAfterTheServerStops_FaultsTheConnection()
        {
            try
            {
                int version = 0;
                object session;
                using (CaptureServer server = new CaptureServer())
                {
                    session = server.Connect(ref version);
                }
                string err = "";
                Assert.Equal(-1, ClientIf.TryGetVersion(session, ref err));
                Assert.True(ClientIf.ConnectionFaulted);
            }
            finally
            {
                ClientIf.ConnectionFaulted = false;
            }
        }
    }
}
