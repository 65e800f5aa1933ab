/*
 * Runs a dialog that takes a new password typed twice. OK accepts it only when both boxes match,
 * storing it in PasswordText and setting DoUpdate before closing. Cancel closes with DoUpdate
 * false, so a caller reads both properties after the dialog closes.
 */
using System;
using System.Windows;
using Window = System.Windows.Window;

namespace GHIElectronics.Endpoint.Config
{
    public partial class ConnectionInfo
    {
        public string PasswordText { get; private set; } = string.Empty;

        public ConnectionInfo()
        {
            InitializeComponent();
        }

        public bool DoUpdate
        {
            get;
            private set;
        }

        private void ButtonOKClick(object sender, RoutedEventArgs e)
        {
            // A nonzero CompareTo result means the two entries differ. The dialog then stays open
            // and PasswordText and DoUpdate keep their earlier values.
            if (PasswordTextBox1.Password.CompareTo(PasswordTextBox2.Password) != 0)
            {
                _ = MessageBox.Show("Passwords don't match. Try again!", Text.Text_Caption_Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            PasswordText = PasswordTextBox1.Password;
            DoUpdate = true;

            Close();
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DoUpdate = false;

            Close();
        }
    }
}
