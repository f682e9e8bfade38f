/*
 * Code-behind for the main window that forwards nearly every window, title bar, splitter, tree and
 * drag event to commands on the MainWindowVM in DataContext. The constructor does nothing when App
 * has flagged a shutdown, so no handlers are attached. Closing saves window placement to settings
 * and, unless ShutdownMode is OnMainWindowClose, cancels the close and defers to the view-model's
 * ClosingCommand. Plugin-tree handlers select a TreeViewItem only when press and release hit the
 * same item. The class also exposes the popup count and the plugin host to popup code.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Interface;
using Kies.Interface.MainUI;
using Res = Kies.Locale.Resources.Res;
using System.Windows.Threading;
using System.Diagnostics;
using Kies.Interface.Framework;
using Kies.Theme;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Common.DeviceServiceLib.FirmwareUpdate;
using System.Windows.Controls.Primitives;
using Kies.Common.MainUI;
using Kies.Common.DBManager;
using Kies.UI.Util;
using Kies.UI.Controls;

namespace Kies.MainFrame
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, IPopupFrameCount, IPopupFramePluginHost
    {
        /// <summary>
        /// TreeViewItem under the last mouse press in the plugin tree; a release selects it only if
        /// the release hits the same item, then clears it.
        /// </summary>
        private TreeViewItem mouseDownItem = null;
        public MainWindow()
        {
            // Returning before InitializeComponent leaves the window empty with no handlers
            // attached.
            if (((Kies.App)App.Current).IsShutDown)
                return;

            if (((Kies.App)App.Current).IsStartUpExecute)
            {
                // A /s start keeps the window off the taskbar.
                ShowInTaskbar = false;
            }

            // Subscribed before InitializeComponent, which raises Initialized; if DataContext is
            // not a MainWindowVM by then, no size setting is applied.
            this.Initialized += new EventHandler(MainWindow_Initialized);
            InitializeComponent();
            this.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.Closed += new EventHandler(MainWindow_Closed);
            this.Activated += new EventHandler(MainWindow_Activated);
            this.Deactivated += new EventHandler(MainWindow_Deactivated);
            this.SizeChanged += new SizeChangedEventHandler(MainWindow_SizeChanged);
            this.PreviewKeyDown += new KeyEventHandler(MainWindow_PreviewKeyDown);
            this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_PreviewMouseLeftButtonDown);
            // The tree field is filled by InitializeComponent, so this check comes after it.
            if (ui_pluginTreeView != null)
            {
                ui_pluginTreeView.Loaded += new RoutedEventHandler(ui_pluginTreeView_Loaded);
            }
        }

        void MainWindow_Initialized(object sender, EventArgs e)
        {
            MainWindowVM mainVM = this.DataContext as MainWindowVM;
            if (mainVM != null)
            {
                mainVM.InitWindowSizeSetting();
            }
        }

        void ui_pluginTreeView_Loaded(object sender, RoutedEventArgs e)
        {
            ui_pluginTreeView.Focus();
        }

        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A /s start skips both saving placement and the ShutdownMode check below, so its
            // close is never cancelled here.
            if (((Kies.App)App.Current).IsStartUpExecute)
                return;

            // Placement is saved only for a non-maximized window, so a maximized close keeps the
            // last normal size and position.
            if (!Kies.Properties.Settings.Default.IsMaximaized)
            {
                Kies.Properties.Settings.Default.MainWidth = this.ActualWidth;
                Kies.Properties.Settings.Default.MainHeight = this.ActualHeight;
                Kies.Properties.Settings.Default.MainLeft = this.Left;
                Kies.Properties.Settings.Default.MainTop = this.Top;
            }

            try
            {
                // Save failures are only traced, and closing continues.
                Kies.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + ex.StackTrace);
            }

            // CloseMenuCommand sets ShutdownMode just before it closes the window. Any other close
            // (Alt+F4, the taskbar) goes through ClosingCommand, which closes the window itself when
            // it may; a closing window cannot be closed again, so this close stops and the command
            // runs after it.
            if (App.Current.ShutdownMode != ShutdownMode.OnMainWindowClose)
            {
                e.Cancel = true;
                Dispatcher.BeginInvoke(new Action(() => MainVM.ClosingCommand.Execute(e)));
            }
        }

        /// <summary>
        /// The view-model whose commands the window's events run.
        /// </summary>
        private MainWindowVM MainVM
        {
            get
            {
                // Direct cast: this throws if DataContext is not a MainWindowVM, unlike the
                // as-casts in Initialized and GetPluginHost.
                return (MainWindowVM)this.DataContext;
            }
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MainVM.LoadedCommand.Execute(null);
        }

        void MainWindow_Closed(object sender, EventArgs e)
        {
            MainVM.ClosedCommand.Execute(null);
        }

        void MainWindow_Activated(object sender, EventArgs e)
        {
            MainVM.ActivatedCommand.Execute(e);
        }

        void MainWindow_Deactivated(object sender, EventArgs e)
        {
            MainVM.DeactivatedCommand.Execute(e);
        }

        void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            MainVM.SizeChangedCommand.Execute(e);
        }

        void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            MainVM.PreviewKeyDownCommand.Execute(e);
        }

        void MainWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainVM.PreviewMouseLeftButtonDownCommand.Execute(e);
        }

        private void ui_panelTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainVM.TitlebarMouseLeftButtonDownCommand.Execute(this);
        }

        private void ui_sidebarSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MainVM.SidebarDragDeltaCommand.Execute(e);
        }

        private void ui_thumbRightResize_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MainVM.RightThumbResizeDragDeltaCommand.Execute(e);
        }

        private void ui_grdContent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            MainVM.ContentAreaSizeChangedCommand.Execute(e);
        }

        private void ui_mediaController_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the loaded control itself as the command parameter rather than the event
            // args.
            MainVM.MediaControllerLoadedCommand.Execute(sender);
        }

        private void ui_statusBar_Loaded(object sender, RoutedEventArgs e)
        {
            MainVM.StatusBarLoadedCommand.Execute(sender);
        }

        private void ui_EditableTextBlockDeivceName_EditableTextChanged(object sender, Kies.UI.Controls.EditableTextChangedEventArgs e)
        {
            // Rebuilds the device tooltip after a name edit; nothing happens when the sender or
            // its DataContext is of another type.
            var textBlock = sender as EditableTextBlock;
            if (textBlock != null)
            {
                var deviceHostVM = textBlock.DataContext as DeviceHostVM;
                if (deviceHostVM != null)
                {
                    deviceHostVM.MakeDeviceToolTip();
                }
            }
        }

        #region plugin tree
        /// <summary>
        /// The tree node whose template element raised the event.
        /// </summary>
        private static PluginTreeItemVM TreeItemOf(object sender)
        {
            // Direct casts: a sender that is not a FrameworkElement, or a DataContext of another
            // type, throws InvalidCastException; a null DataContext gives null, and the caller's
            // command access then throws.
            return (PluginTreeItemVM)((FrameworkElement)sender).DataContext;
        }

        private void TreeItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Hands the element's own ContextMenu to the command.
            TreeItemOf(sender).ContextMenuOpeningCommand.Execute(((FrameworkElement)sender).ContextMenu);
        }

        private void TreeItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            TreeItemOf(sender).ContextMenuClosingCommand.Execute(null);
        }

        private void TreeItem_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeItemOf(sender).PreviewMouseRightButtonUpCommand.Execute(e);
        }

        private void TreeItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeItemOf(sender).PreviewMouseLeftButtonUpCommand.Execute(e);
        }

        private void TreeItem_PreviewDragEnter(object sender, DragEventArgs e)
        {
            TreeItemOf(sender).PreviewDragEnterCommand.Execute(null);
        }

        private void TreeItem_PreviewDragLeave(object sender, DragEventArgs e)
        {
            TreeItemOf(sender).PreviewDragLeaveCommand.Execute(e);
        }

        /// <summary>
        /// The device handlers also cast the node to DeviceHostVM, so they suit only elements bound
        /// to device nodes.
        /// </summary>
        private void DeviceHost_PreviewDragEnter(object sender, DragEventArgs e)
        {
            ((DeviceHostVM)TreeItemOf(sender)).DevicePreviewDragEnterCommand.Execute(null);
        }

        private void DeviceHost_PreviewDragLeave(object sender, DragEventArgs e)
        {
            ((DeviceHostVM)TreeItemOf(sender)).DevicePreviewDragLeaveCommand.Execute(null);
        }

        private void DeviceHost_PreviewDrop(object sender, DragEventArgs e)
        {
            ((DeviceHostVM)TreeItemOf(sender)).DevicePreviewDropCommand.Execute(null);
        }
        #endregion

        #region event handler
        private void OnSidebarMenuPluginMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Walks up the visual tree to the enclosing TreeViewItem. A press on one item and a
            // release on another selects neither.
            var treeviewItem = Kies.UI.Util.VisualTreeSearch.FindParentControlOfType(sender, typeof(TreeViewItem)) as TreeViewItem;

            if (treeviewItem != null && this.mouseDownItem == treeviewItem)
            {
                if (!treeviewItem.IsSelected)
                {
                    treeviewItem.IsSelected = true;
                }

                // Cleared after a matching release, so a later release without a new press does
                // nothing.
                this.mouseDownItem = null;
            }
        }

        private void OnPluginVmPreviewMouseButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender != null)
            {
                var treeviewItem = Kies.UI.Util.VisualTreeSearch.FindParentControlOfType(sender, typeof(TreeViewItem)) as TreeViewItem;

                if (treeviewItem != null)
                {
                    this.mouseDownItem = treeviewItem;

                    if (!treeviewItem.IsFocused)
                    {
                        treeviewItem.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// The keypad Multiply key is marked handled so the tree does not act on it, and the '*' is
        /// typed into a LenTextBox by hand. Example: "abcd" with "bc" selected (start 1, length 2)
        /// becomes "ad", then "a*d", with the caret at 2.
        /// </summary>
        private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Multiply)
            {
                e.Handled = true;
                LenTextBox textBox = e.OriginalSource as LenTextBox;
                // For any other focused element the key is swallowed and nothing is typed.
                if (textBox == null)
                {
                    return;
                }

                try
                {
                    string text = textBox.Text;
                    int currentCursorLocation = textBox.SelectionStart;

                    text = text.Remove(textBox.SelectionStart, textBox.SelectionLength);
                    text = text.Insert(textBox.SelectionStart, "*");
                    textBox.Text = text;

                    textBox.SelectionStart = currentCursorLocation + 1;
                }
                catch
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Interface
        public int GetPopupFrameCount
        {
            get
            {
                // Reports the static popup count kept by KiesPopupFrame.
                return Kies.UI.Dialogs.KiesPopupFrame.KiesPopupFrameCount;
            }
        }

        public IPluginHost GetPluginHost
        {
            get
            {
                // Returns null when DataContext is not a MainWindowVM.
                MainWindowVM mainVM = this.DataContext as MainWindowVM;
                if (mainVM != null)
                {
                    return mainVM.PluginHost;
                }

                return null;
            }
        }
        #endregion
    }
}
