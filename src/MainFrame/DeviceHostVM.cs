/*
 * View model for one tree node that stands for either a connected device host or a disc host,
 * holding the plugin in the base PluginVM. Construction builds the node's tooltip and caches the
 * plugin as an IDeviceHost, and the commands below read that cache. Child nodes wrap the host's
 * device plugins, and adding or removing a child keeps the tree and the host's DevicePluginList in
 * step. The close and cancel commands stop running tasks before closing the device or ejecting the
 * disc. Drag and drop over the node is passed on to one child plugin, chosen by data format, while
 * IsDragOver drives the node's highlight.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Locale.Resources;
using Kies.UI;
using Kies.UI.Dialogs;
using GongSolutions.Wpf.DragDrop;

namespace Kies.MainFrame
{
    public class DeviceHostVM : PluginVM
    {
        /// <summary>
        /// Set only by MakeDeviceToolTip when the plugin is an IDeviceHost; for a disc host it
        /// stays null, so the null checks in the commands skip all device work.
        /// </summary>
        private IDeviceHost DeviceHost { get; set; }

        private RelayCommand _androidPatternCorrectCommand;
        private string _androidPatternPassword = string.Empty;

        private RelayCommand _DeviceCloseCommand;
        private RelayCommand _TaskCancelCommand;
        private string _DeviceToolTip = "";
        /// <summary>
        /// Null until first read; the ToolTipStringDisConnection getter fills it lazily from the
        /// plugin kind.
        /// </summary>
        private string _ToolTipStringDisConnection;

        public DeviceHostVM(IPlugin plugin, PluginTreeItemVM categoryVM)
            : base(plugin, categoryVM)
        {
            // Besides the tooltip, this call assigns DeviceHost, which the close, cancel and drag
            // code depend on, so it must run before any of them.
            MakeDeviceToolTip();
        }

        /// <summary>
        /// Chooses the tooltip by plugin kind: a device host without a helper shows the plugin
        /// name, and one with a helper shows the device display name. A disc host shows its plugin
        /// name. A plugin of neither kind leaves the tooltip empty.
        /// </summary>
        public void MakeDeviceToolTip()
        {
            if (this.Plugin is IDeviceHost)
            {
                DeviceHost = this.Plugin as IDeviceHost;

                if (DeviceHost != null)
                {
                    if (DeviceHost.DeviceHelper == null)
                    {
                        DeviceToolTip = Plugin.PluginName;
                    }
                    else
                    {
                        // Device and PhoneNumber must be non-null here, since Length is read
                        // directly. A number such as "555-0100" with display name "MyPhone" gives
                        // "MyPhone (555-0100)"; an empty number gives just "MyPhone".
                        if (DeviceHost.DeviceHelper.Device.PhoneNumber.Length > 0)
                        { 
                            DeviceToolTip = DeviceHost.DeviceHelper.Device.DisplayName + " (" + DeviceHost.DeviceHelper.Device.PhoneNumber + ")";
                        }
                        else
                        {
                            DeviceToolTip = DeviceHost.DeviceHelper.Device.DisplayName;
                        }

                        // A placeholder device marks the host as loading; nothing in this class
                        // sets IsLoading back to false.
                        if (DeviceHost.DeviceHelper.Device.IsDummyDevice)
                        {
                            DeviceHost.IsLoading = true;
                        }
                    }
                }
            }
            else if (this.Plugin is IDiscHost)
            {
                IDiscHost iDiscHost = this.Plugin as IDiscHost;

                if( iDiscHost != null)
                {
                    DeviceToolTip = iDiscHost.PluginName;
                }
            }
        }

        protected override void LoadChildren()
        {
            // Children are built only once a helper exists, so a host still waiting for its device
            // gets an empty subtree.
            if ( this.Plugin is IDeviceHost && ((IDeviceHost)Plugin).DeviceHelper != null)
            {
                foreach ( IDevicePlugin child in ((IDeviceHost)_plugin).DevicePluginList)
                {
                    Children.Add(new PluginVM(child, this));
                }
            }
        }

        /// <summary>
        /// Mirrors a tree addition into the host's DevicePluginList so both collections list the
        /// same plugins; for a disc host the call is ignored entirely and the child is not added.
        /// </summary>
        public override void AddChildren(PluginTreeItemVM children)
        {
            if ( this.Plugin is IDeviceHost)
            {
                base.AddChildren(children);

                // A child that is not a PluginVM still joins the tree but not the list, and a
                // PluginVM whose plugin is not an IDevicePlugin makes the cast throw after the
                // tree addition.
                if (children is PluginVM)
                {
                    ((IDeviceHost)this.Plugin).DevicePluginList.Add((IDevicePlugin)((PluginVM)children).Plugin);
                }
            }
        }

        /// <summary>
        /// Expects every child to be a PluginVM wrapping an IDevicePlugin, as LoadChildren and
        /// AddChildren create them; any other child makes the cast throw after it has left the
        /// tree.
        /// </summary>
        public override void RemoveChildren(PluginTreeItemVM children)
        {
            if (this.Plugin is IDeviceHost)
            {
                base.RemoveChildren(children);

                ((IDeviceHost)Plugin).DevicePluginList.Remove((IDevicePlugin)((PluginVM)children).Plugin);
            }
        }

        /// <summary>
        /// Matches by reference on the wrapped plugin and returns the first hit in Children order;
        /// gives null for a disc host or when no child wraps that plugin.
        /// </summary>
        public PluginVM FindPluginVM(IDevicePlugin findDevicePlugin)
        {
            if (this.Plugin is IDeviceHost)
            {
                foreach (PluginVM child in this.Children)
                {
                    if (child.Plugin == findDevicePlugin)
                    {
                        return child;
                    }
                }
            }

            return null;
        }
        #region [ Properties ]
        public string AndroidPatternPassword
        {
            get
            {
                return _androidPatternPassword;
            }
            set
            {
                _androidPatternPassword = value;

                OnPropertyChanged("AndroidPatternPassword");
            }
        }

        #endregion

        #region [ Commands ]

        #region [ Patten Correct ]
        /// <summary>
        /// Created on first read and then reused; its can-execute delegate always returns true.
        /// </summary>
        public ICommand AndroidPatternCorrectCommand
        {
            get
            {
                if (_androidPatternCorrectCommand == null)
                {
                    _androidPatternCorrectCommand = new RelayCommand(x => AndroidPatternCorrectCommand_Execute(x), (canexecute) => { return true; });
                }

                return _androidPatternCorrectCommand;
            }
        }

        public void AndroidPatternCorrectCommand_Execute(object sender)
        {
            if (sender is bool)
            {
                bool result = (bool)sender;
            }
        }
        #endregion

        public ICommand DeviceCloseCommand
        {
            get
            {
                if (_DeviceCloseCommand == null)
                {
                    _DeviceCloseCommand = new RelayCommand(x => DeviceCloseCommand_Execute(x), (canexecute) => { return true; });
                }

                return _DeviceCloseCommand;
            }
        }

        /// <summary>
        /// If a task is running, the command only cancels it and returns, so the device stays open
        /// until the command runs again. If the helper still reports a current task, the user is
        /// asked with the task text; No aborts, and Yes cancels and falls through to close. Any
        /// exception in this step is swallowed, and closing still goes ahead.
        /// </summary>
        public void DeviceCloseCommand_Execute(object Sender)
        {
            if (DeviceHost != null && DeviceHost.DeviceHelper != null)
            {
                try
                {
                    if (DeviceHost.IsTaskWorking)
                    {
                        DeviceHost.DeviceHelper.CancelOperations(); // close 누르면 cancel 되도록
                        return;
                    }
                    else
                    {
                        // GetCurrentTask is called again for the message, so the text shown is
                        // whatever the helper reports at that moment.
                        if (!string.IsNullOrEmpty(DeviceHost.DeviceHelper.GetCurrentTask()) )
                        {
                            MessageBoxResult messageBoxResult = KiesMessageBox.Show(DeviceHost.DeviceHelper.GetCurrentTask() + "\r\n" + Res.MSG_AskClosing, DeviceHost.DeviceHelper.DeviceName, MessageBoxButton.YesNo);

                            if (messageBoxResult == MessageBoxResult.No)
                            {
                                return;
                            }
                            else
                            {
                                DeviceHost.DeviceHelper.CancelOperations();
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            
            // Reached after the cancel step, or directly for a disc host; the device is closed
            // with DisconnectionOrigin.User.
            if (this.Plugin is IDeviceHost)
            {
                IDeviceHost iDevice = this.Plugin as IDeviceHost;

                if (iDevice != null && iDevice.DeviceHelper != null && iDevice.DeviceHelper.Device != null)
                {
                    iDevice.DeviceHelper.Device.Close(DisconnectionOrigin.User);
                }
            }
            else if (this.Plugin is IDiscHost)
            {
                IDiscHost iDisc = this.Plugin as IDiscHost;

                if (iDisc != null)
                {
                    // The command parameter picks the disc action: a null parameter ejects the
                    // disc, and any other value cancels the disc's current operation instead.
                    if (Sender == null)
                    {
                        iDisc.Eject();
                    }
                    else
                    {
                        iDisc.CanCel();
                    }
                }
            }
        }

        /// <summary>
        /// Like the other commands, it is built lazily and is always executable; the command
        /// parameter is ignored.
        /// </summary>
        public ICommand TaskCancelCommand
        {
            get
            {
                if (_TaskCancelCommand == null)
                {
                    _TaskCancelCommand = new RelayCommand(execute => TaskCancelCommand_Execute(), (canexecute) => { return true; });
                }

                return _TaskCancelCommand;
            }
        }

        /// <summary>
        /// Does nothing for a disc host because DeviceHost is null. Exceptions are logged and not
        /// rethrown, so a failing cancel leaves the command usable.
        /// </summary>
        public void TaskCancelCommand_Execute()
        {
            try
            {
                if ( this.DeviceHost != null && this.DeviceHost.DeviceHelper != null) 	
                {
                    // SkipOnSelectedOnce and IsTaskCanceled are set before CancelOperations runs,
                    // so anything it triggers synchronously already sees the task as canceled;
                    // SetForceTaskCanceled comes last.
                    this.DeviceHost.SkipOnSelectedOnce = true;
                    this.DeviceHost.DeviceHelper.IsTaskCanceled = true;
                    this.DeviceHost.DeviceHelper.CancelOperations();
                    this.DeviceHost.SetForceTaskCanceled();
                }
            }
            catch (Exception e)
            {
                THNRLogger.Log(e.ToString());
            }
        }

        public string DeviceToolTip
        {
            get
            {
                return _DeviceToolTip;
            }
            set
            {
                _DeviceToolTip = value;
                OnPropertyChanged("DeviceToolTip");
            }
        }

        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
                base.DisplayName = value;
            }
        }


        /// <summary>
        /// Lazily picks the eject text for a disc host or the disconnect text for a device host.
        /// For any other plugin the field stays null and is checked again on every read. A value
        /// set through the setter replaces the lazy text for good.
        /// </summary>
        public string ToolTipStringDisConnection
        {
            get
            {
                if ( _ToolTipStringDisConnection == null )
                {
                    if ( this.Plugin is IDiscHost )
                    {
                         _ToolTipStringDisConnection = Res.MNU_EjectCD;
                    }
                    else if ( this.Plugin is IDeviceHost )
                    {
                         _ToolTipStringDisConnection= Res.MNU_DisconnectDevice;
                    }
                }

                return _ToolTipStringDisConnection;
            }

            set
            {
                _ToolTipStringDisConnection = value;
                OnPropertyChanged("ToolTipStringDisConnection");
            }
        }
        #endregion

        #region [ UI Bindng Properties ]

        #region Drag & Drop Commands

        private RelayCommand _DevicePreviewDragEnterCommand;

        /// <summary>
        /// Drag&Drop enter command
        /// </summary>
        public ICommand DevicePreviewDragEnterCommand
        {
            get
            {
                if (_DevicePreviewDragEnterCommand == null)
                {
                    _DevicePreviewDragEnterCommand = new RelayCommand(execute => DragEnterCommand_Execute(), (canexecute) => { return true; });
                }

                return _DevicePreviewDragEnterCommand;
            }
        }

        /// <summary>
        /// Drag&Drop enter action
        /// </summary>
        public void DragEnterCommand_Execute()
        {
            // Raises the node's highlight; the matching leave and drop commands clear it.
            IsDragOver = true;
        }

        private RelayCommand _DevicePreviewDragLeaveCommand;

        /// <summary>
        /// Drag&Drop leave command
        /// </summary>
        public ICommand DevicePreviewDragLeaveCommand
        {
            get
            {
                if (_DevicePreviewDragLeaveCommand == null)
                {
                    _DevicePreviewDragLeaveCommand = new RelayCommand(execute => DragLeaveCommand_Execute(), (canexecute) => { return true; });
                }

                return _DevicePreviewDragLeaveCommand;
            }
        }

        /// <summary>
        /// Drag&Drop leave action
        /// </summary>
        public void DragLeaveCommand_Execute()
        {
            this.IsDragOver = false;
        }

        private RelayCommand _DevicePreviewDropCommand;

        /// <summary>
        /// Drag&Drop drop command
        /// </summary>
        public ICommand DevicePreviewDropCommand
        {
            get
            {
                if (_DevicePreviewDropCommand == null)
                {
                    _DevicePreviewDropCommand = new RelayCommand(execute => DevicePreviewDropCommand_Execute(), (canexecute) => { return true; });
                }

                return _DevicePreviewDropCommand;
            }
        }

        /// <summary>
        /// Drag&Drop drop action
        /// </summary>
        public void DevicePreviewDropCommand_Execute()
        {
            // The flag is cleared only when set, so no change notification fires on a drop that
            // never entered.
            if (IsDragOver)
            {
                IsDragOver = false;
            }
        }

        /// <summary>
        /// The base tree-item flag is redirected: reads always give false, and writes land in
        /// IsDragOver, so the highlight is tracked only by this node's own property.
        /// </summary>
        public override bool IsDragOverPluginTreeItem
        {
            get
            {
                return false;
            }
            set
            {
                this.IsDragOver = value;
            }
        }

        /// <summary>
        /// Backing store for IsDragOver, written by the drag commands, by DragOver and Drop, and
        /// through the IsDragOverPluginTreeItem setter.
        /// </summary>
        bool _IsDragOver = false;
        /// <summary>
        /// Getter/Setter for _IsDragOver
        /// </summary>
        public override bool IsDragOver
        {
            get
            {
                return _IsDragOver;
            }

            set
            {
                _IsDragOver = value;
                OnPropertyChanged("IsDragOver");
            }
        }

        /// <summary>
        /// Default drop target for data that is not a podcast: the first child in Children order
        /// whose plugin is not the phonebook plugin type, compared by full type name. Gives null
        /// for a disc host, or when only phonebook or plugin-less children exist.
        /// </summary>
        private IPlugin GetDevicePlugin()
        {
            if (this.Plugin is IDeviceHost)
            {
                foreach (PluginVM child in this.Children)
                {
                    if (child.Plugin != null && !child.Plugin.GetType().FullName.Equals("Kies.Plugin.Phonebook.PhonebookPlugin"))
                    {
                        return child.Plugin;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Drag의 Data를 처리할 Device  Tab 을 찾아 DragEnter에 대해 처리함.
        /// 우선 Intended가 IntendedPodcast에 대해서만 처리
        /// </summary>
        /// <param name="dropInfo">Drag&Drop data of DropFile object </param>
        public override void DragOver(DropInfo dropInfo)
        {
            // Through the redirecting setter this sets IsDragOver to true before any check, so a
            // refused drag still shows the highlight.
            IsDragOverPluginTreeItem = true;

            // A drag that started from this same device is refused, so items cannot be dropped
            // back onto their source; a disc host has no DeviceHost to compare.
            if (dropInfo.DragInfo != null && DeviceHost != null && DeviceHost.PluginName.Equals(dropInfo.DragInfo.DeviceName))
            {
                dropInfo.Effects = DragDropEffects.None;

                return;
            }   

            // Format에 따라 DragOver 하는 Controller 를 찾음
            DataObject dragData = dropInfo.Data as DataObject;

            // Data that is not a DataObject is not routed to any child, and dropInfo.Effects is
            // left as it was.
            if (dragData != null)
            {
                // Intended(IntedndedID)에 대해서만 처리됨.
                if (dragData.GetDataPresent("Kies.Podcast"))
                {
                    // Podcast data goes only to the child whose plugin has the device podcast type
                    // name; if that child is absent, the drag is not handled here.
                    PluginVM findPlugin = FindPluginVM("Kies.Plugin.DevicePodcast.DevicePodcastPlugin");

                    if (findPlugin != null)
                    {
                        findPlugin.DragOver(dropInfo);
                    }
                }
                else 
                {
                    // Format&IntendedID의 내용에 상관없이 체크하는 옵션을 끔 : 드래그앤드롭 리스트 체크
                    DragFromType dragFrom = GetDragFrom(dropInfo);

                    // SetData writes the flag into the shared DataObject, so it stays set for the
                    // later DragOver and Drop calls of the same drag and for the child plugin that
                    // receives it.
                    if (dragFrom != DragFromType.None)
                    {
                        dragData.SetData(DragDropOptions.IsCheckContentsType.Name, false);
                    }

                    // The child plugin decides the drop effect; when no suitable child exists, the
                    // effects stay unchanged.
                    IPlugin dragDevicePlugin = GetDevicePlugin();

                    if (dragDevicePlugin != null)
                    {
                        dragDevicePlugin.DragOver(dropInfo);
                    }
                }             
            }
        }
        /// <summary>
        /// Drag&Drop처리를 위해 PodcastController에게 Drop Event를 전달함.
        /// </summary>
        /// <param name="dropInfo">Drag&Drop data of DropFile object </param>
        public override void Drop(DropInfo dropInfo)
        {
            // Through the redirect this clears IsDragOver at the start, before the drop is passed
            // on to a child.
            IsDragOverPluginTreeItem = false;

            DataObject dragData = dropInfo.Data as DataObject;

            if (dragData != null)
            {
                // Routing follows the same rule as DragOver, so the child that previewed the drag
                // also receives the drop.
                if (dragData.GetDataPresent("Kies.Podcast"))
                {
                    PluginVM findPlugin = FindPluginVM("Kies.Plugin.DevicePodcast.DevicePodcastPlugin");

                    if (findPlugin != null)
                    {
                        findPlugin.Drop(dropInfo);
                    }
                }
                else
                {
                    IPlugin dragDevicePlugin = GetDevicePlugin();

                    if (dragDevicePlugin != null)
                    {
                        dragDevicePlugin.Drop(dropInfo);
                    }
                }
            }

            IsDragOver = false;
        }
        #endregion
        #endregion
    }
}
