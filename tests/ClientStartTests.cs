using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// The client's own start (Form1, then OnFormShown as timer1_Tick runs it) against the DbLogin and
    /// capture server stand-ins: it signs in, connects and initialises the session up to the licence,
    /// which the server refuses.
    /// </summary>
    [Collection("Sequential")]
    public class ClientStartTests
    {
        [Fact]
        public void Start_SignsInConnectsAndStopsAtTheRefusedLicence()
        {
            using (ClientHarness client = new ClientHarness("-u" + ClientHarness.User, "-p" + ClientHarness.Password))
            {
                client.Start();

                Assert.True(client.Get<bool>("m_dbliauthenticated"));
                Assert.NotNull(client.Get<object>("m_remoteclient"));
                Assert.Equal(client.Server.Port, client.Get<int>("m_port"));
                Assert.True(client.Get<int>("m_serverversion") >= 107);
                Assert.NotNull(client.Get<object>("m_documentdata"));
                // The one dialog is the refusal: EngineInit and the steps before it showed no error.
                Assert.Single(client.Dialogs);
                Assert.Equal("License", client.Dialogs[0].Caption);
                Assert.True(client.Saw("licence"), client.DialogLog);
                Assert.False(client.Get<bool>("m_linelevelenabled") || client.Get<bool>("m_ocrenabled"));
                Assert.Null(client.Get<object>("m_remotedocument"));
                Assert.Equal("", client.Get<string>("m_docid"));
                Assert.False(client.Form.IsDisposed);
            }
        }

        [Fact]
        public void Start_WrongPasswordShowsItsErrorAndStartsNoSession()
        {
            using (ClientHarness client = new ClientHarness("-u" + ClientHarness.User, "-pWrong#2026"))
            {
                client.Start();

                Assert.Single(client.Dialogs);
                Assert.Equal("DbLogin Authenticate", client.Dialogs[0].Caption);
                Assert.NotEqual("", client.Dialogs[0].Text);
                Assert.False(client.Get<bool>("m_dbliauthenticated"));
                Assert.Null(client.Get<object>("m_remoteclient"));
                Assert.True(client.Form.IsDisposed || !client.Form.Visible);
            }
        }
    }
}
