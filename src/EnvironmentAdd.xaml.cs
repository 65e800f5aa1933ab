/*
 * Dialog that builds one Env from two text boxes. Add rejects an empty name or value with a
 * message and keeps the dialog open. Otherwise it stores the new Env in the public env field and
 * closes. Cancel closes with env left null, which the caller treats as nothing to add.
 */
using System.Windows;

namespace GHIElectronics.Endpoint.Config
{
    public partial class EnvironmentAdd
    {
        /// <summary>
        /// Null until Add succeeds; the caller checks it after ShowDialog returns.
        /// </summary>
        public Env env;

        public EnvironmentAdd()
        {
            this.InitializeComponent();
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // Each check only requires at least one character, so text of spaces alone is
            // accepted.
            if (EnvTextBox1.Text is null || EnvTextBox1.Text.Length <= 0)
            {
                _ = MessageBox.Show("Name invalid", "Add environment", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (EnvTextBox2.Text is null || EnvTextBox2.Text.Length <= 0)
            {
                _ = MessageBox.Show("Value invalid", "Add environment", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            this.env = new Env
            {
                Name = this.EnvTextBox1.Text,
                Value = this.EnvTextBox2.Text
            };

            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
