/*
 * Connects to a device over SSH and reads or changes its settings by running shell commands on it.
 * Connect replaces the connection, then runs uname and hostname to fill the device label. Each
 * button handler reads through Run, lets the user edit in a dialog, and writes back through
 * RunAsRoot, which pipes the text into a root command. Handlers use the connection without a null
 * check, and Connect enables DeviceButtons only when a connection exists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;

namespace GHIElectronics.Endpoint.Config
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Folder on the device that holds the application's assemblies.
		/// </summary>
		private const string ApplicationFolder = "/opt/app";

		private readonly ConnectionManager connectionManager = new ConnectionManager();
		private DeviceConnection connection = null;

		public MainWindow()
		{
			this.InitializeComponent();

			this.Title = Text.Text_Caption_Title;
		}

		private void ButtonConnect_Click(object sender, RoutedEventArgs e)
		{
			this.Connect(this.TextBoxAddress.Text, this.TextBoxUsername.Text, this.PasswordBoxPassword.Password);
		}

		/// <summary>
		/// Replaces the current connection. The device's buttons are enabled only while it is
		/// connected.
		/// </summary>
		private void Connect(string address, string username, string password)
		{
			// The old client is disposed before it is replaced; with no earlier connection nothing
			// happens.
			this.connection?.sshClient.Dispose();
			this.connection = this.connectionManager.Connect(address, username, password);
			this.DeviceButtons.IsEnabled = this.connection != null;

			if (this.connection == null)
			{
				this.DeviceLabel.Content = "Not connected";
				_ = MessageBox.Show("Cannot connect to the device.", Text.Text_Caption_Title, MessageBoxButton.OK, MessageBoxImage.Hand);
				return;
			}

			// "6.1.0-28-arm64" gives version 6.1.0, and "6.12.48+deb13-arm64" gives 6.12.48.
			var version = this.Run("uname -r").Trim().Split('-', '+')[0];
			// Version.Parse throws unless the release prefix has between two and four numeric
			// parts, so a release of just "6" would fail here.
			var device = new Device(this.Run("hostname").Trim(), new Firmware(Version.Parse(version)));
			this.DeviceLabel.Content = device.Name + ", firmware " + device.Firmware.Version;
		}

		private string Run(string command)
		{
			// Execute returns only the command's standard output, so errors leave an empty or
			// partial string and are not reported.
			return this.connection.sshClient.CreateCommand(command).Execute();
		}

		/// <summary>
		/// Runs command as root through sudo -n, with input on its standard input. On failure it
		/// shows a message naming what failed and returns false.
		/// </summary>
		private bool RunAsRoot(string command, string input, string what)
		{
			// Base64 turns input with newlines or quotes into a single word that echo passes
			// through unchanged; for example "a" becomes "YQ==" and base64 -d restores it before
			// sudo reads it.
			var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(input));
			var sshCommand = this.connection.sshClient.CreateCommand("echo " + base64 + " | base64 -d | sudo -n " + command);
			_ = sshCommand.Execute();

			// The exit status of a pipeline is that of its last command, here the sudo command.
			if (sshCommand.ExitStatus == 0)
			{
				return true;
			}

			// sudo -n fails with "a password is required" instead of asking for one.
			var message = sshCommand.Error.Contains("password is required") ? Text.Text_BBB_NeedNoPass : "Cannot " + what + ".";
			_ = MessageBox.Show(message, Text.Text_Caption_Title, MessageBoxButton.OK, MessageBoxImage.Hand);

			return false;
		}

		private void ButtonLogo_Click(object sender, RoutedEventArgs e)
		{
			_ = new LogoSetting(this.connection) { Owner = this }.ShowDialog();
		}

		private void ButtonEnvironment_Click(object sender, RoutedEventArgs e)
		{
			var list = new List<Env>();

			foreach (var line in this.Run("cat /etc/environment").Split('\n'))
			{
				var index = line.IndexOf('=');

				// Index greater than zero skips lines with no '=' and lines that start with '=';
				// splitting at the first '=' turns "A=b=c" into name "A" and value "b=c".
				if (index > 0)
				{
					list.Add(new Env { Name = line.Substring(0, index), Value = line.Substring(index + 1) });
				}
			}

			var envSetting = new EnviromentSetting(list) { Owner = this };
			_ = envSetting.ShowDialog();

			if (envSetting.DoUpdate)
			{
				var text = string.Empty;

				foreach (var env in envSetting.EnvList)
				{
					// Every entry ends with a newline, and the whole file is rewritten, so entries
					// removed in the dialog disappear from the device.
					text += env.Name + "=" + env.Value + "\n";
				}

				// tee writes its standard input into the file as root, and its copy on standard
				// output is discarded; RunAsRoot has already shown any failure.
				_ = this.RunAsRoot("tee /etc/environment > /dev/null", text, "write /etc/environment");
			}
		}

		private void ButtonNetwork_Click(object sender, RoutedEventArgs e)
		{
			var network = new NetworkConfiguration { Owner = this };
			_ = network.ShowDialog();

			if (!network.DoUpdate)
			{
				return;
			}

			// Any type other than WiFi or Ethernet writes the usb0 interface.
			var name = network.NetworkType switch
			{
				NetworkConfiguration.NetworkTypes.WiFi => "wlan0",
				NetworkConfiguration.NetworkTypes.Ethernet => "eth0",
				_ => "usb0",
			};

			// For DHCP on Ethernet the whole text is "auto eth0\niface eth0 inet dhcp\n"; static
			// settings add tab-indented option lines.
			var text = "auto " + name + "\niface " + name + " inet ";

			if (network.IsDhcp)
			{
				text += "dhcp\n";
			}
			else
			{
				text += "static\n\taddress " + network.IpAddress + "\n\tnetmask " + network.SubnetMask + "\n\tgateway " + network.Gateway + "\n\tdns-nameservers " + network.Dns + "\n";
			}

			if (network.NetworkType == NetworkConfiguration.NetworkTypes.WiFi)
			{
				text += "\twpa-ssid " + network.Ssid + "\n\twpa-psk " + network.Password + "\n";
			}

			// Each interface has its own file, named after it, and writing replaces that file's
			// earlier content.
			_ = this.RunAsRoot("tee /etc/network/interfaces.d/" + name + " > /dev/null", text, "write the network settings");
		}

		private void ButtonPassword_Click(object sender, RoutedEventArgs e)
		{
			var connectionInfo = new ConnectionInfo { Owner = this };
			_ = connectionInfo.ShowDialog();

			// Connecting again with the new password lets LogoSetting's SFTP and SSH use it.
			if (connectionInfo.DoUpdate && this.RunAsRoot("chpasswd", this.connection.Username + ":" + connectionInfo.PasswordText + "\n", "set the password"))
			{
				this.Connect(this.connection.Host, this.connection.Username, connectionInfo.PasswordText);
			}
		}

		private void ButtonAssemblies_Click(object sender, RoutedEventArgs e)
		{
			// ls -1 prints one name per line; if the folder or its .dll files are missing, ls
			// prints only to standard error, so names is empty.
			var names = this.Run("cd " + ApplicationFolder + " && ls -1 *.dll").Split('\n', StringSplitOptions.RemoveEmptyEntries);

			if (names.Length == 0)
			{
				_ = MessageBox.Show(Text.Text_Information_NoAssembly, Text.Text_Caption_Title, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			var viewer = new AssembliesViewer { Owner = this };

			foreach (var name in names)
			{
				_ = viewer.AssembliesListView.Items.Add(name);
			}

			_ = viewer.ShowDialog();
		}

		private void ButtonInstallNet_Click(object sender, RoutedEventArgs e)
		{
			_ = new InstallNet { Owner = this }.ShowDialog();
		}

		private void ButtonAbout_Click(object sender, RoutedEventArgs e)
		{
			_ = new AboutWindow(Assembly.GetExecutingAssembly().GetName().Version.ToString()) { Owner = this }.ShowDialog();
		}
	}
}
