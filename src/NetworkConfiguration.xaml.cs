/*
 * Dialog that collects a network setup (WiFi, Ethernet or USB Ethernet, with DHCP or static
 * addresses) and exposes it through read-only properties. The type combo box drives NetworkType
 * and which WiFi fields are shown. The DHCP checkbox drives IsDhcp and whether the address boxes
 * can be edited. The OK handler validates and copies the entered values before closing. Callers
 * should check DoUpdate after the window closes: only a successful OK sets it true, so it stays
 * false after Cancel or any other way of closing.
 */
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace GHIElectronics.Endpoint.Config
{
    /// <summary>
    /// Interaction logic for NetworkConfiguration.xaml
    /// </summary>
    public partial class NetworkConfiguration : Window
    {
        /// <summary>
        /// Member order must match the combo box items added in the constructor, because the
        /// selection handler casts SelectedIndex to these values.
        /// </summary>
        public enum NetworkTypes
        {
            WiFi,
            Ethernet,
            UsbEthernet
        }

        public NetworkTypes NetworkType { get; private set; }
        public string Ssid { get; private set; }
        public string Password { get; private set; }
        public bool IsDhcp { get; private set; }
        /// <summary>
        /// Static addresses stay IPAddress.None when DHCP is chosen, since OK parses them only for
        /// a static setup.
        /// </summary>
        public IPAddress IpAddress { get; private set; } = IPAddress.None;
        public IPAddress Gateway { get; private set; } = IPAddress.None;
        public IPAddress SubnetMask { get; private set; } = IPAddress.None;
        public IPAddress Dns { get; private set; } = IPAddress.None;
        public bool DoUpdate { get; private set; } = false;

        public NetworkConfiguration()
        {
            InitializeComponent();

            // Items are added in the same order as NetworkTypes, so index 0 is WiFi, 1 is Ethernet
            // and 2 is Usb Ethernet.
            NetworkCfg_Type_Cbox.Items.Clear();
            NetworkCfg_Type_Cbox.Items.Add("WiFi");
            NetworkCfg_Type_Cbox.Items.Add("Ethernet");
            NetworkCfg_Type_Cbox.Items.Add("Usb Ethernet");
            NetworkCfg_Type_Cbox.SelectedIndex = 0;
        }

        private void NetworkCfg_Ok_Click(object sender, RoutedEventArgs e)
        {
            // Ssid and Password are read only for WiFi; for the other types they keep their
            // previous values.
            if (NetworkType == NetworkTypes.WiFi)
            {
                this.Ssid = NetworkCfg_SSID.Text;
                this.Password = NetworkCfg_Password.Password;
            }

            // Each address is parsed in turn, and the first bad one shows an error and returns
            // with DoUpdate still false and the window open, so the user can correct it; addresses
            // parsed before it are already stored.
            if (!IsDhcp)
            {
                try
                {
                    this.IpAddress = IPAddress.Parse(this.NetworkCfg_IpAddress.Text);
                }
                catch
                {
                    MessageBox.Show("IP address invalid", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }

                try
                {
                    this.Gateway = IPAddress.Parse(this.NetworkCfg_Gateway.Text);
                }
                catch
                {
                    MessageBox.Show("Gateway invalid", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                try
                {
                    this.SubnetMask = IPAddress.Parse(this.NetworkCfg_SubnetMask.Text);
                }
                catch
                {
                    MessageBox.Show("SubnetMask invalid", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    
                    return;
                }

                try
                {
                    this.Dns = IPAddress.Parse(this.NetworkCfg_Dns.Text);
                }
                catch
                {
                    MessageBox.Show("Dns invalid", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                    return;
                }
            }

            DoUpdate = true;

            this.Close();
        }

        private void NetworkCfg_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DoUpdate = false;

            this.Close();
        }

        /// <summary>
        /// Index -1, as when no item is selected, falls to default and leaves NetworkType and the
        /// field visibility unchanged.
        /// </summary>
        private void NetworkCfg_Type_Cbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (this.NetworkCfg_Type_Cbox.SelectedIndex)
            {
                case (int)NetworkTypes.WiFi:
                    NetworkCfg_SSID.Visibility = Visibility.Visible;
                    NetworkCfg_SSID_Label.Visibility = Visibility.Visible;
                    NetworkCfg_Password.Visibility = Visibility.Visible;
                    NetworkCfg_Password_Label.Visibility = Visibility.Visible;
                    this.NetworkType = NetworkTypes.WiFi;
                    break;
                case  (int)NetworkTypes.Ethernet:
                    NetworkCfg_SSID.Visibility = Visibility.Collapsed;
                    NetworkCfg_SSID_Label.Visibility = Visibility.Collapsed;
                    NetworkCfg_Password.Visibility = Visibility.Collapsed;
                    NetworkCfg_Password_Label.Visibility = Visibility.Collapsed;
                    this.NetworkType = NetworkTypes.Ethernet;
                    break;
                case (int)NetworkTypes.UsbEthernet:
                    NetworkCfg_SSID.Visibility = Visibility.Collapsed;
                    NetworkCfg_SSID_Label.Visibility = Visibility.Collapsed;
                    NetworkCfg_Password.Visibility = Visibility.Collapsed;
                    NetworkCfg_Password_Label.Visibility = Visibility.Collapsed;
                    this.NetworkType = NetworkTypes.UsbEthernet;
                    break;
                default:
                    return;
            }
        }

        private void NetworkCfg_Dhcp_Click(object sender, RoutedEventArgs e)
        {
            // The address boxes are editable only when the checkbox is explicitly unchecked.
            this.NetworkCfg_IpAddress.IsEnabled =
                this.NetworkCfg_SubnetMask.IsEnabled =
                this.NetworkCfg_Gateway.IsEnabled =
                this.NetworkCfg_Dns.IsEnabled = NetworkCfg_Dhcp.IsChecked == false;

            // A null IsChecked counts as false here, so IsDhcp is true only when the box is
            // checked.
            this.IsDhcp = NetworkCfg_Dhcp.IsChecked.GetValueOrDefault();
        }
    }
}
