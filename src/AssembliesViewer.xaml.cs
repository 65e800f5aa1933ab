using System.Windows;

namespace GHIElectronics.Endpoint.Config
{
	/// <summary>
	/// Interaction logic for AssembliesViewer.xaml
	/// </summary>
	public partial class AssembliesViewer : Window
	{
		/// <summary>
		/// Shows an empty list view; nothing here fills AssembliesListView, so any items must be
		/// added by the caller.
		/// </summary>
		public AssembliesViewer()
		{
			this.InitializeComponent();
		}
	}
}
