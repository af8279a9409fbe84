/*
 * Checks two Fonksiyonlar helpers against the local machine: a TCP connect probe against a
 * loopback listener that is first open and then stopped, and a name lookup that falls back to the
 * text it was given.
 */
using System.Net;
using System.Net.Sockets;
using Bulucu;
using Xunit;

namespace Tests
{
    public class BulucuTests
    {
        [Fact]
        public void ConnectHost_IsTrueForAListeningPortAndFalseForARefusedOne()
        {
            // Port 0 lets the system choose a free port, read back from LocalEndpoint, so the test
            // needs no fixed port.
            TcpListener dinleyici = new TcpListener(IPAddress.Loopback, 0);
            dinleyici.Start();
            int port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
            try
            {
                Assert.True(new Fonksiyonlar().ConnectHost("127.0.0.1", port, 2));
            }
            finally
            {
                dinleyici.Stop();
            }
            // This runs after Stop, when nothing listens on the port, so the connection is
            // expected to fail.
            Assert.False(new Fonksiyonlar().ConnectHost("127.0.0.1", port, 2));
        }

        [Fact]
        public void GetMachineNameFromIPAddress_GivesTheNameOrFallsBackToTheText()
        {
            Fonksiyonlar fonk = new Fonksiyonlar();
            Assert.Equal("localhost", fonk.GetMachineNameFromIPAddress("127.0.0.1"));
            // A name longer than 255 characters fails before any lookup is sent.
            string uzun = new string('a', 256);
            Assert.Equal(uzun, fonk.GetMachineNameFromIPAddress(uzun));
        }
    }
}
