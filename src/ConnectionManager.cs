/*
 * Opens a device connection from host, credentials and optional dns, returning it only when it
 * reports being connected.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;

namespace GHIElectronics.Endpoint.Config
{
	/// <summary>
	/// Manages connection state with the device
	/// </summary>
	public class ConnectionManager
	{
		private List<string> ports;

		public event EventHandler<EventArgs> DeviceListUpdated;

		public ConnectionManager()
		{
			this.ports = new List<string>();
		}

		public DeviceConnection Connect(string host, string username, string password, string dns = "")
		{
			DeviceConnection connection = new DeviceConnection(host, username, password, dns);

			if (!connection.IsConnected)
			{
				// A failed connection yields null, so callers must check for it.
				return null;
			}

			return connection;
		}
	}
}
