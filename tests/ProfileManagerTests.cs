/*
 * Round-trips a profile through Profile's file reader and writer, converts it with GetData for
 * admProfile, and reads candidate references from a Candidates file. It then runs the
 * profile-manager calls in ClientIf against a CaptureServer: fetching support data, saving,
 * updating, creating and deleting profiles. ProfileText serves twice, as a profile file on disk
 * and as the file imported into a profile the server sent.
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
    /// DbCapCommon's profile-manager model (Profile and Candidates files, Profile.GetData) and
    /// ClientIf's profile-manager wrappers against the capture server stand-in.
    /// </summary>
    [Collection("Sequential")]
    public class ProfileManagerTests
    {
        /// <summary>
        /// Sections follow the format Profile.Read expects: a version line, [Main] settings,
        /// numbered [FieldN] and [LineItemHdrN] sections, a [States] entry with a state number and
        /// two names, then hold and delete reasons, one per line.
        /// </summary>
        const string ProfileText = @"ver0.946

[Main]
DisplayName:Supplier invoices
ValidateScript:validate.vbs
ExportScript:export.vbs
TemplatesConfig:template.ini
LineLevelEnabled:1

[Field1]
Name:InvoiceNo
DisplayName:Invoice number
Type:1
Location:1
Candidate:InvoiceNo
Pattern:^INV-[0-9]{4}$
AllowPatternOverride:1

[Field2]
Name:Total
DisplayName:Total amount
Type:2
Location:1

[LineItemHdr1]
Name:Quantity
DisplayName:Quantity
Type:2

[States]
State101:Invoices queried:Queried invoices on hold

[HoldReasons]
Awaiting purchase order

[DeleteReasons]
Duplicate
Not an invoice
";

        [Fact]
        public void ProfileFiles_ReadWrittenBackReadTheSameAndGetDataIsTheServerLayout()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dbcprofile_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "copy"));
            try
            {
                // The profile takes its name from the file name, which is why the copy read below
                // is also INVOICES.
                string file = Path.Combine(dir, "INVOICES.ini");
                string copy = Path.Combine(dir, "copy", "INVOICES.ini");
                File.WriteAllText(file, ProfileText);
                string err = "";
                Profile read = new Profile();
                Assert.True(read.Read(file, ref err), err);
                Assert.True(read.Write(copy, ref err), err);
                Profile reread = new Profile();
                Assert.True(reread.Read(copy, ref err), err);
                Assert.Equal("INVOICES", reread.Name);
                Assert.Equal("InvoiceNo", reread.Fields[0].Candidate);
                // The same version value is passed to both, so any difference can only come from
                // the write and reread.
                Assert.Equal(read.GetDataForClient(109), reread.GetDataForClient(109));

                // GetData is the array the admin side's admProfile reads.
                admProfile adm = new admProfile();
                // admProfile.Fields holds only the [FieldN] entries; the line-item header is not
                // among them.
                adm.SetData(109, reread.GetData(109));
                Assert.Equal("Supplier invoices", adm.DisplayName);
                Assert.Equal(new[] { "InvoiceNo", "Total" }, adm.Fields.Select(f => f.Name));
                Assert.Equal("^INV-[0-9]{4}$", adm.Fields[0].Pattern);
                Assert.Equal(101, adm.DbcStates.Single().State);
                // Delete reasons keep their file order.
                Assert.Equal(new[] { "Duplicate", "Not an invoice" }, adm.DeleteReasons);

                // A missing file is refused with a message rather than read as an empty profile.
                Assert.False(new Profile().Read(Path.Combine(dir, "ORDERS.ini"), ref err));
                Assert.Equal("Profile does not exist", err);

                // Only "[name]" lines are candidate references.
                string candidates = Path.Combine(dir, "candidates.txt");
                // Only lines that hold a non-empty "[name]" after trimming count: the bare
                // "Supplier" and "[]" are skipped, and the padded "[Customer]" is kept.
                File.WriteAllLines(candidates, new[] { "[Supplier]", "Supplier", "[]", "  [Customer]  " });
                Candidates refs = new Candidates();
                Assert.True(refs.Read(candidates, ref err), err);
                Assert.Equal(new[] { "Supplier", "Customer" }, refs.CandidatesProperties.Select(c => c.Name));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ProfileManager_GetsSavesUpdatesAndDeletesTheServersProfiles()
        {
            using (CaptureServer server = new CaptureServer())
            {
                int version = 0;
                object session = server.Logon("bob", "Bob#Pass2026", ref version);
                string err = "";

                string profilesdir, queuedir, templatedir, dbformdir, dbformcmd, postcapturedir;
                List<Profile> profiles;
                List<TemplateDetectTypes> detection;
                Candidates candidates;
                List<string> scripts;
                bool usedbase;
                // One call fills every folder, the profiles, the detection settings, the
                // candidates and the script list.
                Assert.Equal(2, ClientIf.TryGetSupportDataForProfileMgr(session, out profilesdir, out queuedir, out templatedir, out dbformdir, out dbformcmd,
                    out postcapturedir, out profiles, out detection, out candidates, out scripts, out usedbase, ref err));
                Assert.True(Directory.Exists(profilesdir) && Directory.Exists(queuedir));
                Assert.Equal(new[] { "Supplier", "InvoiceNo", "Customer" }, candidates.CandidatesProperties.Select(c => c.Name));
                Profile orders = profiles.Single(p => p.Name == "ORDERS");
                Assert.Equal(new[] { "OrderNo", "Customer", "DeliveryDate" }, orders.Fields.Select(f => f.Name));
                Assert.Equal(new[] { "Duplicate", "Cancelled" }, orders.DeleteReasons);
                // The detection list runs parallel to the profile list, so ORDERS' entry is found
                // by its index.
                Assert.Equal("US", detection[profiles.IndexOf(orders)].TemplateDetecTypes.Single().Country);

                // A new field saved on ORDERS comes back, reaches the client's profile data and
                // is added to the profile's two queue documents.
                orders.DisplayName = "Customer orders";
                orders.Fields.Add(new Field { Name = "Reference", DisplayName = "Reference", DataType = 1, DataLocation = 1 });
                // The profile is saved together with its own detection entry.
                Assert.True(ClientIf.TrySaveProfile(session, orders, detection[profiles.IndexOf(orders)], ref err), err);
                List<TemplateDetectTypes> detection2;
                Assert.Equal(2, ClientIf.TryGetProfiles(session, out profiles, out detection2, ref err));
                Assert.Equal("Reference", profiles.Single(p => p.Name == "ORDERS").Fields.Last().Name);
                string name = "ORDERS";
                string[] profiledata = null;
                Assert.True(ClientIf.TryfileSelectProfile(session, ref name, ref profiledata, ref err), err);
                admProfile adm = new admProfile();
                // The version from logon is used again to read the reselected profile's array.
                adm.SetData(version, profiledata);
                Assert.Equal("Customer orders", adm.DisplayName);
                Assert.Equal("Reference", adm.Fields.Last().Name);
                Assert.Equal(2, ClientIf.TryUpdateProfile(session, orders, ref err));
                // The first update adds the new field to ORDERS' two queue documents; the second
                // finds nothing left to update.
                Assert.Equal(0, ClientIf.TryUpdateProfile(session, orders, ref err));

                // A profile file read into a profile the server sent is saved as a new profile, then
                // deleted; deleting it again fails.
                string dir = Path.Combine(Path.GetTempPath(), "dbcprofile_" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "RETURNS.ini"), ProfileText);
                // Reading into the ORDERS object replaces its contents, name included, with the
                // RETURNS file.
                Assert.True(orders.Read(Path.Combine(dir, "RETURNS.ini"), ref err), err);
                Directory.Delete(dir, true);
                // The null detection entry and true flag save the imported profile as a new
                // profile on the server.
                Assert.True(ClientIf.TrySaveProfile(session, orders, null, true, ref err), err);
                List<string[]> names = new List<string[]>();
                // Each row gives the profile name first and its display name second.
                Assert.True(ClientIf.TryfileGetProfiles(session, ref names, ref err), err);
                Assert.Contains(names, n => n[0] == "RETURNS" && n[1] == "Supplier invoices");
                Assert.True(ClientIf.TryDeleteProfile(session, orders, ref err), err);
                Assert.True(ClientIf.TryfileGetProfiles(session, ref names, ref err), err);
                Assert.DoesNotContain(names, n => n[0] == "RETURNS");
                // err is cleared so the assertion sees only the failed delete's message.
                err = "";
                Assert.False(ClientIf.TryDeleteProfile(session, orders, ref err));
                Assert.Equal("Profile RETURNS does not exist", err);
                // The failed delete leaves the connection usable.
                Assert.False(ClientIf.ConnectionFaulted);
            }
        }
    }
}
