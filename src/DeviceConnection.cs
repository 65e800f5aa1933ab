using System;
using Renci.SshNet;

namespace GHIElectronics.Endpoint.Config
{
	/// <summary>
	/// SSH connection to the device, opened by the constructor
	/// </summary>
	public class DeviceConnection
	{
		public string Host { get; }
		public string Username { get; }
		public string Password { get; }

		public readonly SshClient sshClient;

		public bool IsConnected => this.sshClient != null && this.sshClient.IsConnected;

		/// <summary>
		/// Connects to the device at host, its address, on SSH's port 22. A failed attempt leaves
		/// the connection unconnected instead of throwing.
		/// </summary>
		public DeviceConnection(string host, string username, string password, string dns)
		{
			this.Host = host;
			this.Username = username;
			this.Password = password;

			try
			{
				this.sshClient = new SshClient(host, 22, username, password);
				this.sshClient.Connect();
			}
			catch (Exception)
			{
			}
		}
	}
}
