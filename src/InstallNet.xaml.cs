/*
 * Window that only loads its XAML layout; it has no logic of its own.
 */
using System.Windows;

namespace GHIElectronics.Endpoint.Config
{
    public partial class InstallNet
    {
        public InstallNet()
        {
            InitializeComponent();
        }
    }
}
