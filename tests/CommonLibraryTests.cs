/*
 * Tests Globals.GetSwitch on a command line whose switches share prefixes, and how ClientIf
 * reports and remembers a transport that throws. ClientIf.ConnectionFaulted is static state, so
 * the class joins the Sequential collection and resets the flag afterwards.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DbCapCommon;
using Xunit;

namespace DbCapture.Tests
{
    /// <summary>
    /// xUnit never runs tests of the same named collection in parallel, so other tests cannot see
    /// the faulted flag while it is set.
    /// </summary>
    [Collection("Sequential")]
    public class CommonLibraryTests
    {
        /// <summary>A transport whose every call throws, as a broken channel does.</summary>
        class ThrowingTransport : RealProxy
        {
            public ThrowingTransport() : base(typeof(IWCFClient)) { }
            public override IMessage Invoke(IMessage msg)
            {
                // A ReturnMessage that carries an exception makes the transparent proxy throw it
                // to whoever called the IWCFClient method.
                return new ReturnMessage(new System.ServiceModel.CommunicationException("channel broken"), (IMethodCallMessage)msg);
            }
        }

        [Fact]
        public void GetSwitch_ReadsValuesAndSkipsLongerSwitchesThatShareThePrefix()
        {
            string[] args = { "-STATE5", "-sidABC", "-Smyserver", "-uAlice", "-pSecret" };
            // "-S" must pass over "-STATE5" and "-sidABC" and read "myserver", while "-STATE" and
            // "-sid" still find their own values.
            Assert.Equal("myserver", Globals.GetSwitch(args, "-S", false));
            Assert.Equal("5", Globals.GetSwitch(args, "-STATE", false));
            Assert.Equal("ABC", Globals.GetSwitch(args, "-sid", false));
            Assert.Equal("Alice", Globals.GetSwitch(args, "-u", true));
            Assert.Null(Globals.GetSwitch(args, "-U", true));
            // A switch with nothing after it gives null, not an empty string.
            Assert.Null(Globals.GetSwitch(new[] { "-d" }, "-d", true));
        }

        [Fact]
        public void ClientIf_AThrowingTransportFaultsTheConnectionForLaterCalls()
        {
            try
            {
                object transport = new ThrowingTransport().GetTransparentProxy();
                string err = "";
                Assert.Equal(-1, ClientIf.TryGetVersion(transport, ref err));
                Assert.True(ClientIf.ConnectionFaulted);
                Assert.Contains("channel broken", err);

                string err2 = "";
                // Once the connection is faulted, the next call fails with its own non-empty
                // message instead of the transport's exception text.
                Assert.Equal(-1, ClientIf.TryGetVersion(transport, ref err2));
                Assert.NotEqual("", err2);
                Assert.DoesNotContain("channel broken", err2);
            }
            finally
            {
                // The flag is reset even when an assertion fails, so later tests start with a
                // working connection.
                ClientIf.ConnectionFaulted = false;
            }
        }
    }
}
