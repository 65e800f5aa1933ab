using System.Windows;

namespace GHIElectronics.Endpoint.Config
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
