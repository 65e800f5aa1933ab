/*
 * Edits a list of environment name/value pairs shown in a list view. Add opens an EnvironmentAdd
 * dialog and appends its entry, and Remove deletes the selected row; both change the list in place
 * and re-bind the view. Any change to the view's items sets a dirty flag and enables OK. OK sets
 * DoUpdate directly. Closing any other way with unsaved changes asks whether to update, and sets
 * DoUpdate on Yes. Callers read DoUpdate and EnvList after the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GHIElectronics.Endpoint.Config
{
    public partial class EnviromentSetting
    {
        /// <summary>
        /// The caller's list, held by reference, or a new empty list when the caller passes null.
        /// Add and Remove change it in place, and EnvList returns this same instance.
        /// </summary>
        private List<Env> envList = new List<Env>();
        /// <summary>
        /// Set by the view's CollectionChanged handler and cleared when the update is confirmed, so
        /// the closing prompt appears only for unconfirmed edits.
        /// </summary>
        private bool envListChanged;

        public EnviromentSetting(List<Env> list)
        {
            InitializeComponent();

            // With a null list the view gets no ItemsSource until the first Add binds the empty
            // list created above.
            if (list != null)
            {
                envList = list;
                envListView.ItemsSource = envList;
            }

            ((System.Collections.Specialized.INotifyCollectionChanged)envListView.Items).CollectionChanged += EnviromentSetting_CollectionChanged;
            // The closing handler runs for OK, the window close button and any other close, so the
            // prompt covers each path.
            this.Closing += EnviromentSetting_Closing;

            // OK stays disabled until the collection-changed handler sees an edit.
            ButtonOK.IsEnabled = false;
        }

        /// <summary>
        /// The close is never cancelled here. Answering No leaves DoUpdate as it was and the window
        /// still closes.
        /// </summary>
        private void EnviromentSetting_Closing(object? sender, CancelEventArgs? e)
        {
            if (this.envListChanged == true)
            {
                var result = MessageBox.Show("Environment variables changed. Do you want to update the device?", "Environment variables", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    this.DoUpdate = true;
                    this.envListChanged = false;
                }
            }
        }

        private void EnviromentSetting_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs? e)
        {
            this.envListChanged = true;

            ButtonOK.IsEnabled = true;
        }

        public List<Env> EnvList
        {
            get
            {
                return this.envList;
            }
        }

        private void ButtonRemove_Click(object sender, RoutedEventArgs e)
        {
            if (envList is null || envListView.SelectedIndex < 0)
            {
                return;
            }

            // A plain List raises no change events, so the view is detached and re-bound after the
            // edit to show the new contents.
            envList.RemoveAt(envListView.SelectedIndex);
            envListView.ClearValue(ItemsControl.ItemsSourceProperty);
            envListView.ItemsSource = envList;
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the add dialog closes. Its env field stays null when the
            // user cancels or closes it without valid input.
            var envAdd = new EnvironmentAdd();
            _ = envAdd.ShowDialog();

            if (envAdd is null || envAdd.env is null)
            {
                return;
            }

            this.envList.Add(envAdd.env);
            envListView.ClearValue(ItemsControl.ItemsSourceProperty);
            envListView.ItemsSource = this.envList;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag before Close keeps the Closing handler from asking a second time.
            this.DoUpdate = true;
            this.envListChanged = false;

            Close();
        }

        public bool DoUpdate
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// A name/value pair; EnvironmentAdd fills both with non-empty text.
    /// </summary>
    public class Env
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
