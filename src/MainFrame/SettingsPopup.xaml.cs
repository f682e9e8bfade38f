using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.MainFrame
{
    /// <summary>
    /// The settings (SettingsPopupVM), shown in a popup frame; the events the VM's commands
    /// answer are passed on to them here.
    /// </summary>
    public partial class SettingsPopup : UserControl
    {
        public SettingsPopup()
        {
            InitializeComponent();
        }

        private SettingsPopupVM VM
        {
            get { return (SettingsPopupVM)DataContext; }
        }

        /// <summary>
        /// Closes the frame the popup is shown in.
        /// </summary>
        public void Close()
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }

        // The language notice starts from the loaded choice, not from its Visible default.
        private void SettingsPopup_Loaded(object sender, RoutedEventArgs e)
        {
            VM.CurrentRegistryChangeCommand.Execute(null);
        }

        private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            VM.CurrentRegistryChangeCommand.Execute(null);
        }

        private void DeviceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                VM.SelectionDeviceChangedCommand.Execute(null);
            }
        }

        private void BackupListView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            VM.ItemSelectionChangedCommand.Execute(e);
        }
    }
}
