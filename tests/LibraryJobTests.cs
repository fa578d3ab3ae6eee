/*
 * Calls DbCapCommon's queue, access-level, tag-file, command-line and file-transfer jobs, and
 * ClientIf's queue and profile calls, the way a separate program would. Most tests start a
 * CaptureServer in a using block so it is disposed at the end. Each test then connects or logs on
 * to get a session object and a version number, and passes both to admQueue, admProfile or
 * ClientIf. Calls report failure through a ref error string, which each assertion uses as its
 * message, so a failed call shows the server's text. The Sequential collection keeps these tests
 * from running alongside the other tests in that collection. Some of them write a file beside the
 * assembly or edit a copied sample folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DbCapCommon;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// DbCapCommon's library jobs the client does not call (admQueue, AccessLevels, TagContainer,
    /// CommandLine), called as an outside program calls them; admQueue against the capture server
    /// stand-in (sample queue 1001..1007, state 10 a custom state of INVOICES).
    /// </summary>
    [Collection("Sequential")]
    public class LibraryJobTests
    {
        /// <summary>Selects INVOICES and reads the profile (fields, custom states) the server sends with it.</summary>
        static admProfile SelectInvoices(object session, int version)
        {
            // The call fills name and data through ref parameters. err starts empty and carries
            // the server's message into the assertion if the select fails.
            string name = "INVOICES", err = "";
            string[] data = null;
            Assert.True(ClientIf.TryfileSelectProfile(session, ref name, ref data, ref err), err);
            admProfile profile = new admProfile();
            // SetData is given the same version the session reported, so the profile array is read
            // under the same version as the queue.
            profile.SetData(version, data);
            return profile;
        }

        [Fact]
        public void AdmQueue_GetData_ListsTheQueueWithItsCounters()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Connect(ref version);
                admQueue queue = new admQueue(version);
                string err = "";
                Assert.True(queue.GetData(session, ref err), err);

                // GetData reads every entry whatever its profile. The INVOICES-only read in the
                // SQL test returns 1001 to 1004 and 1007, so 1005 and 1006 belong elsewhere.
                Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005, 1006, 1007 }, queue.Select(e => e.DocId));
                admQueueEntry held = queue.FindQueueEntry(1004);
                Assert.Equal("INVOICES", held.DbCaptureProfile);
                // Entry 1004 is held (Reject) and also sits in state 10. This is the entry the
                // custom-state test later moves into its own on-hold node.
                Assert.True(held.Reject);
                Assert.Equal(10, held.DBCState);
                Assert.Equal("INV-0004", held.Document.Tags.Single(t => t.Name == "InvoiceNo").Value);
                // The entry carries its profile with it, here with all five INVOICES fields.
                Assert.Equal(5, held.Profile.Fields.Count);
                // No custom state is known, so state 10 counts and filters as to be checked / on hold.
                Assert.Equal(new[] { 5, 2 }, new[] { queue.ToBeCheckedCount, queue.RejectedCount });
                // 1007 is in state 10 but not held, so it lands in the ordinary to-be-checked
                // node. Held 1004 is in ON_HOLD only, which shows the two nodes exclude each
                // other.
                Assert.True(queue.IsMember("TO_BE_CHECKED", queue.FindQueueEntry(1007)));
                Assert.True(queue.IsMember("ON_HOLD", held));
                Assert.False(queue.IsMember("TO_BE_CHECKED", held));
            }
        }

        [Fact]
        public void AdmQueue_CustomStatesKnownInDbcStates_HaveTheirOwnCountersAndNodes()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Logon("bob", "Bob#Pass2026", ref version);
                admProfile profile = SelectInvoices(session, version);
                admQueue queue = new admQueue(version);
                // The profile's custom states are registered before GetData so that state 10 is
                // already known while the entries are counted.
                queue.DbcStates.AddStates(profile.DbcStates, "1,10");
                string err = "";
                Assert.True(queue.GetData(session, ref err), err);

                // Worked numbers: without custom states the counters were 5 and 2. Each state-10
                // entry, 1007 to be checked and 1004 on hold, moves to state 10's own counters,
                // leaving 4 and 1.
                Assert.Equal(new[] { 4, 1 }, new[] { queue.ToBeCheckedCount, queue.RejectedCount });
                admdbcStateData state10 = queue.FindDbcState(10);
                Assert.Equal(new[] { 1, 1 }, new[] { state10.TcbCount, state10.OnHoldCount });
                admQueueEntry queried = queue.FindQueueEntry(1007), held = queue.FindQueueEntry(1004);
                // Nodes for a custom state are named by the state number ("TBC10", "ONHOLD10"). An
                // entry counted there no longer matches the general TO_BE_CHECKED or ON_HOLD node.
                Assert.True(queue.IsMember("TBC10", queried));
                Assert.False(queue.IsMember("TO_BE_CHECKED", queried));
                Assert.False(queue.IsMember("ONHOLD10", queried));
                Assert.True(queue.IsMember("ONHOLD10", held));
                Assert.False(queue.IsMember("ON_HOLD", held));
                // A node for a state the profile does not know matches nothing.
                Assert.False(queue.IsMember("TBC11", queried));
            }
        }

        [Fact]
        public void AdmQueue_GetSQLServerData_ReadsTheSelectedProfilesEntries()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Logon("bob", "Bob#Pass2026", ref version);
                admProfile profile = SelectInvoices(session, version);
                admQueue queue = new admQueue(version);
                string err = "";
                // GetSQLServerData returns the number of entries read, or -1 on failure, instead
                // of a bool. It reads only entries of the profile it is given.
                Assert.Equal(5, queue.GetSQLServerData(session, profile, ref err));

                Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1007 }, queue.Select(e => e.DocId));
                admQueueEntry held = queue.FindQueueEntry(1004);
                Assert.True(held.Reject);
                Assert.Equal("Rejected: total does not match the lines", held.RejectMsg);
                // Tags come back in the profile's field order, so the profile passed in decides
                // which value goes to which name.
                Assert.Equal(profile.Fields.Select(f => f.Name), held.Document.Tags.Select(t => t.Name));
                Assert.Equal("Initech", held.Document.Tags.Single(t => t.Name == "Supplier").Value);
                // The 5 entries read split into 3 to be checked and 2 held: 3 + 2 = 5.
                Assert.Equal(new[] { 3, 2 }, new[] { queue.ToBeCheckedCount, queue.RejectedCount });

                // A profile without its fields cannot place the values.
                string err2 = "";
                // A bare admProfile has no fields, so the call fails with -1 and explains why in
                // err.
                Assert.Equal(-1, new admQueue(version).GetSQLServerData(session, new admProfile(), ref err2));
                Assert.Contains("zero fields", err2);
            }
        }

        // Resetting the failed entries puts them back to be checked; resetting all also releases
        // another session's lock.
        [Fact]
        public void AdmQueue_Resets_BringBackFailedEntriesAndReleaseLocks()
        {
            // The sample is copied into a unique temp folder so that editing queue.txt never
            // touches the files shipped with the tests.
            string sample = Path.Combine(Path.GetTempPath(), "dbcapsample_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sample);
            // The shipped sample is found three folders above the test output directory, under
            // stubs.
            string shipped = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs", "DbCaptureServer", "sample"));
            foreach (string file in Directory.GetFiles(shipped))
                File.Copy(file, Path.Combine(sample, Path.GetFileName(file)));
            // 1002 failed in the background processing.
            File.WriteAllLines(Path.Combine(sample, "queue.txt"), File.ReadAllLines(Path.Combine(sample, "queue.txt"))
                .Select(l => l.StartsWith("1002\t") ? l.Replace("INVOICES\t1\t", "INVOICES\t-1\t") : l));
            // The finally block removes the copied folder even when an assertion fails.
            try
            {
                // This server runs on the edited copy rather than its default data.
                using (CaptureServer server = new CaptureServer(sample))
                {
                    int version = 0;
                    object alice = server.Logon("alice", "Capture#2026", ref version);
                    object bob = server.Logon("bob", "Bob#Pass2026", ref version);
                    admQueue queue = new admQueue(version);
                    string err = "";
                    Assert.True(queue.GetData(bob, ref err), err);
                    // The -1 written into queue.txt is read back as 1002's state.
                    Assert.Equal(-1, queue.FindQueueEntry(1002).DBCState);
                    // With 1002 failed, only 4 entries are to be checked instead of the 5 in the
                    // unedited sample.
                    Assert.Equal(4, queue.ToBeCheckedCount);

                    // ResetEntriesFailed also updates the local queue. 1002 shows TO_BE_CHECKED
                    // and the counter rises to 5 without another GetData.
                    Assert.True(queue.ResetEntriesFailed(bob, ref err), err);
                    Assert.Equal(Globals.DBCAP_QUEUE_STATE_TO_BE_CHECKED, queue.FindQueueEntry(1002).DBCState);
                    Assert.Equal(5, queue.ToBeCheckedCount);

                    string profilename = "", reject = "";
                    List<string[]> pages = null;
                    string[] options = null;
                    // The first user's open locks document 1001, so the second user's open of the
                    // same document is refused.
                    Assert.True(ClientIf.TryOpenDocument(alice, 1001, ref profilename, ref pages, ref options, "", ref reject, ref err), err);
                    Assert.False(ClientIf.TryOpenDocument(bob, 1001, ref profilename, ref pages, ref options, "", ref reject, ref err));
                    // ResetEntriesAll releases the lock the other session holds, so the second
                    // user's open now succeeds.
                    Assert.True(queue.ResetEntriesAll(bob, ref err), err);
                    Assert.True(ClientIf.TryOpenDocument(bob, 1001, ref profilename, ref pages, ref options, "", ref reject, ref err), err);
                }
            }
            finally
            {
                // The copy is deleted recursively because it holds every file copied from the
                // sample.
                Directory.Delete(sample, true);
            }
        }

        [Fact]
        public void AccessLevels_SavedBesideTheAssembly_AreLoadedAndFoundByName()
        {
            // AccessLevels saves to and loads from a fixed DbCapPerms.xml in the library's own
            // folder, not a path given by the caller.
            string file = Path.Combine(Path.GetDirectoryName(typeof(AccessLevels).Assembly.Location), "DbCapPerms.xml");
            // The test insists the file is absent first, so it never overwrites a real permissions
            // file that its finally block would then delete.
            Assert.False(File.Exists(file));
            try
            {
                AccessLevels saved = new AccessLevels();
                saved.AccList.Add(new AccessLevel { Name = "Checker", Description = "checks invoices", AcceptDocument = true, OnHoldDocument = true });
                saved.AccList.Add(new AccessLevel { Name = "Supervisor", AdministrationAccess = true, ViewAllDBCStates = true });
                string err = "";
                Assert.True(saved.SaveXML(ref err), err);

                AccessLevels loaded = new AccessLevels();
                Assert.True(loaded.LoadXML(ref err), err);
                // Lookup ignores case: "CHECKER" and "supervisor" find the levels saved as
                // "Checker" and "Supervisor".
                AccessLevel checker = loaded.FindAccLevel("CHECKER");
                Assert.Equal("checks invoices", checker.Description);
                // Flags never set, such as AdministrationAccess here, come back false after the
                // round trip.
                Assert.True(checker.AcceptDocument && checker.OnHoldDocument && !checker.AdministrationAccess);
                Assert.True(loaded.FindAccLevel("supervisor").ViewAllDBCStates);
                // An unknown name gives null rather than throwing.
                Assert.Null(loaded.FindAccLevel("Auditor"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TagContainer_WrittenFileIsReadBack_AndAFileWithoutItsNameLineIsRefused()
        {
            // GetTempFileName creates an empty file, which Write overwrites and finally deletes.
            string file = Path.GetTempFileName();
            try
            {
                TagContainer written = new TagContainer("ACME invoice", new List<Tag> {
                    new Tag { Name = "InvoiceNo", Value = "INV-0001" }, new Tag { Name = "Time", Value = "10:30" } });
                string err = "";
                Assert.True(written.Write(file, ref err), err);

                TagContainer read = new TagContainer();
                Assert.True(read.Read(file, ref err), err);
                Assert.Equal("ACME invoice", read.Name);
                // TagsToString joins "Name:Value" pairs with \n. "10:30" comes back whole, so the
                // reader splits each line at its first colon only.
                Assert.Equal("InvoiceNo:INV-0001\nTime:10:30", read.TagsToString(read));

                // An empty first line means the container's name line is missing, so Read refuses
                // the file.
                File.WriteAllText(file, "\nInvoiceNo:INV-0001\n");
                Assert.False(read.Read(file, ref err));
                Assert.Equal("Incorrect tag file format", err);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CommandLine_HelpNeededAndGetSwitch_TakeTheirArgumentsOut()
        {
            // "-?" and "-help" both look like help switches; the final array shows which one
            // HelpNeeded takes out.
            string[] args = { "-out:report.txt", "-?", "-user", "alice", "-help" };
            // HelpNeeded blanks the "-?" entry but leaves "-help" in place.
            Assert.True(CommandLine.HelpNeeded(args));
            // The "-OUT:" prefix matches "-out:" regardless of case. With false, the value is the
            // rest of the same argument, and that argument is blanked.
            Assert.Equal("report.txt", CommandLine.GetSwitch("-OUT:", args, false));
            // With true, the value is the next argument. Both "-user" and "alice" are blanked.
            Assert.Equal("alice", CommandLine.GetSwitch("-user", args, true));
            Assert.Equal(new[] { "", "", "", "", "-help" }, args);
            // Only whole switches count, so "-helpme" is not help, and an empty entry is skipped
            // without error.
            Assert.False(CommandLine.HelpNeeded(new[] { "-helpme", "" }));
        }

        /// <summary>The server's queue as admQueue reads it.</summary>
        static admQueue Queue(object session, int version)
        {
            // Each call reads a fresh snapshot from the server, so the assertions after an action
            // see its effect.
            admQueue queue = new admQueue(version);
            string err = "";
            Assert.True(queue.GetData(session, ref err), err);
            return queue;
        }

        // A queue entry administered by document id: added under an allocated id with its tag values,
        // checked, accepted (its warning overridden), held with a reason, put in another state,
        // reinstated and deleted; admQueue and the hold message show each step.
        [Fact]
        public void QueueAdministration_ByDocumentId_IsSeenInTheQueue()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0, docid = 0;
                object session = server.Logon("alice", "Capture#2026", ref version);
                string err = "", msg = "";
                // The allocated id is one past 1007, the highest id in the sample queue.
                Assert.True(ClientIf.TryAllocateQueueID(session, ref docid, ref err), err);
                Assert.Equal(1008, docid);
                // Tag values are newline-separated "Name:Value" lines. The entry starts in state
                // 1.
                Assert.True(ClientIf.TryAddQueueEntry(session, docid, "Scanner 2", "INVOICES", 1, "InvoiceNo:INV-0008\nInvoiceDate:08/12/2026\nSupplier:Acme Ltd\nTotal:12.5", ref err), err);
                admQueueEntry entry = Queue(session, version).FindQueueEntry(docid);
                Assert.Equal(new object[] { "Scanner 2", "INVOICES", 1, false }, new object[] { entry.ScannerProfile, entry.DbCaptureProfile, entry.DBCState, entry.Reject });
                Assert.Equal("INV-0008", entry.Document.Tags.Single(t => t.Name == "InvoiceNo").Value);

                // The entry's data passes validation only with a warning, recorded in DataValid.
                Assert.True(ClientIf.TryValidateDocument(session, docid, 0, ref err), err);
                Assert.Equal((int)StatusCode.VALIDATION_WARNING, Queue(session, version).FindQueueEntry(docid).DataValid);
                // Accept moves the entry to TO_BE_EXPORTED despite the validation warning.
                Assert.True(ClientIf.TryAcceptDocument(session, docid, 0, ref err), err);
                Assert.Equal(Globals.DBCAP_QUEUE_STATE_TO_BE_EXPORTED, Queue(session, version).FindQueueEntry(docid).DBCState);

                Assert.True(ClientIf.TryOnHoldDocumentSet(session, docid, 0, "Awaiting approval", ref err), err);
                // Documents are given as string arrays with the id in the first column.
                Assert.True(ClientIf.TryChangeDocumentState(session, new List<string[]> { new[] { docid.ToString() } }, 10, ref err), err);
                admQueue queue = Queue(session, version);
                // 3 held entries are the sample's 2 plus this one.
                Assert.Equal(new object[] { 10, true, 3 }, new object[] { queue.FindQueueEntry(docid).DBCState, queue.FindQueueEntry(docid).Reject, queue.RejectedCount });
                // TryGetRejectMessage returns 1 while a hold message exists and 0 after
                // reinstatement.
                Assert.Equal(1, ClientIf.TryGetRejectMessage(session, docid, ref msg, ref err));
                Assert.Equal("Awaiting approval", msg);

                Assert.True(ClientIf.TryReinstateDocument(session, docid, 0, "", ref err), err);
                Assert.Equal(0, ClientIf.TryGetRejectMessage(session, docid, ref msg, ref err));
                int status = 0, state = 0;
                Assert.True(ClientIf.TryDeleteDocument(session, docid, "Duplicate", ref status, ref msg, ref state, ref err), err);
                // The state returned is the one the document had when deleted: reinstatement left
                // it in state 10.
                Assert.Equal(10, state);
                Assert.Null(Queue(session, version).FindQueueEntry(docid));
                // Once deleted, the id is unknown and further actions fail with a message naming
                // it.
                Assert.False(ClientIf.TryAcceptDocument(session, docid, 0, ref err));
                Assert.Equal("Document 1008 is not in the queue", err);
            }
        }

        // Access levels saved on the server are the ones it gives back.
        [Fact]
        public void AccessLevels_SavedOnTheServerAreReadBack()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Logon("alice", "Capture#2026", ref version);
                List<AccessLevel> levels;
                string err = "";
                Assert.True(ClientIf.TryGetAccessLevels(session, out levels, ref err), err);
                // The server starts with five levels named Level1 to Level5.
                Assert.Equal(new[] { "Level1", "Level2", "Level3", "Level4", "Level5" }, levels.Select(l => l.Name));
                AccessLevel checker = new AccessLevel { Name = "Checker", Description = "Checks and holds" };
                // ApplyLevel2 sets the new level's flags as one preset. The assertions below check
                // that AcceptDocument survives the save and that DeleteDocument stays false.
                checker.ApplyLevel2();
                levels.Add(checker);
                // The whole list is saved, the five existing levels together with the new one.
                Assert.True(ClientIf.TrySaveAccessLevels(session, levels, ref err), err);

                Assert.True(ClientIf.TryGetAccessLevels(session, out levels, ref err), err);
                AccessLevel read = levels.Single(l => l.Name == "Checker");
                Assert.Equal("Checks and holds", read.Description);
                Assert.Equal(checker.AcceptDocument, read.AcceptDocument);
                Assert.False(read.DeleteDocument);
            }
        }

        // A query runs over the queue table; one the database cannot run gives its error.
        [Fact]
        public void SQLExecuteQueryData_QueriesTheQueueAndReportsAQueryItCannotRun()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Logon("alice", "Capture#2026", ref version);
                System.Data.DataSet ds = null;
                string err = "";
                // The call returns the number of rows. Two entries, 1003 and 1004, are on hold.
                Assert.Equal(2, ClientIf.TrySQLExecuteQueryData(session, "SELECT docid, onholdmessage FROM queue WHERE onhold = 1 ORDER BY docid", ref ds, ref err));
                Assert.Equal("1003 Awaiting purchase order", ds.Tables[0].Rows[0][0] + " " + ds.Tables[0].Rows[0][1]);
                // Integer columns come back as long, so the expected value is written 1004L; an
                // int would fail the type-sensitive Assert.Equal.
                Assert.Equal(1004L, ds.Tables[0].Rows[1][0]);

                // A query on a missing table returns -1 and hands back the database's own message.
                Assert.Equal(-1, ClientIf.TrySQLExecuteQueryData(session, "SELECT docid FROM documents", ref ds, ref err));
                Assert.Contains("no such table", err);
                // A failed query does not mark the connection as faulted.
                Assert.False(ClientIf.ConnectionFaulted);
            }
        }

        // A file uploaded to a document comes back by its name.
        [Fact]
        public void UploadFile_ThenDownloadPage_GivesTheSameFile()
        {
            // Both files are created empty by GetTempFileName and deleted in finally.
            string source = Path.GetTempFileName(), target = Path.GetTempFileName();
            try
            {
                using (CaptureServer server = new CaptureServer())
                {
                    int version = 0;
                    object session = server.Logon("alice", "Capture#2026", ref version);
                    // 3000 bytes of i*7 wrapped to a byte give a varied pattern, so a dropped,
                    // repeated or reordered byte breaks the comparison.
                    byte[] bytes = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
                    File.WriteAllBytes(source, bytes);
                    string err = "";
                    Assert.True(FileTransfer.UploadFile(session, 1001, source, "page3.png", ref err), err);
                    // The page is fetched by document id as text, page number 3 and the name given
                    // at upload.
                    Assert.True(FileTransfer.DownloadPage(session, "1001", 3, "page3.png", target, ref err), err);
                    Assert.Equal(bytes, File.ReadAllBytes(target));
                }
            }
            finally
            {
                File.Delete(source);
                File.Delete(target);
            }
        }
    }
}
