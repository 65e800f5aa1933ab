/*
 * Checks ConnectionManager against a device reachable over SSH, taking host, user and password
 * from DEVICE_HOST, DEVICE_USER and DEVICE_PASSWORD or local defaults. A successful connection
 * must run commands as the given user, and a wrong password or an empty user name must give null.
 */
using System;
using Xunit;

namespace GHIElectronics.Endpoint.Config.Tests
{
    /// <summary>
    /// Runs against the device stand-in started by stubs/device.sh, with the same settings.
    /// </summary>
    public class ConnectionManagerTests
    {
        private static readonly string Host = Environment.GetEnvironmentVariable("DEVICE_HOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("DEVICE_USER") ?? "endpoint";
        private static readonly string Password = Environment.GetEnvironmentVariable("DEVICE_PASSWORD") ?? "endpoint";

        [Fact]
        public void ConnectRunsCommandsOnTheDevice()
        {
            var connection = new ConnectionManager().Connect(Host, User, Password);

            Assert.NotNull(connection);
            // whoami prints the user name with a trailing newline, which Trim removes.
            Assert.Equal(User, connection.sshClient.CreateCommand("whoami").Execute().Trim());
            connection.sshClient.Dispose();
        }

        [Fact]
        public void ConnectWithWrongPasswordOrEmptyUserGivesNull()
        {
            // Appending a suffix makes the password differ from the right one whatever
            // DEVICE_PASSWORD holds.
            Assert.Null(new ConnectionManager().Connect(Host, User, Password + "-wrong"));
            Assert.Null(new ConnectionManager().Connect(Host, "", Password));
        }
    }
}
