/*
 * Shows an About dialog, appending the given version to its label.
 */
using System.Windows;
using System.Windows.Controls;

namespace GHIElectronics.Endpoint.Config
{
	/// <summary>
	/// Interaction logic for AboutWindow.xaml
	/// </summary>
	public partial class AboutWindow : Window
	{
		public AboutWindow(string version)
		{
			// Must precede VersionLabel use.
			this.InitializeComponent();

			VersionLabel.Content += " v" + version;
		}
	}
}
