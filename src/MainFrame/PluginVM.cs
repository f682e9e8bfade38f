/*
 * Tree node for one plugin: it owns the plugin reference, mirrors the plugin's playlists as
 * PluginPlaylistVM children and turns tree selection into unloading and loading plugins. The
 * constructor builds the playlist nodes at once and subscribes to the plugin's playlist
 * collection, so changes made on the plugin side reach the tree through
 * PlaylistList_CollectionChanged. AddChildren and RemoveChildren push changes the other way with
 * that handler detached, and OnDispose drops the subscription. DragOver and Drop set highlights
 * and the drop effect, then pass the drop on to the plugin.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Kies.Interface.Framework;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Multimedia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Kies.Interface.Util;
using Kies.Interface.Device;
using Kies.Common.Util;

namespace Kies.MainFrame
{
    /// <summary>
    /// The collection handler and FindPluginPlaylistVM rely on Children holding only
    /// PluginPlaylistVM nodes, in the same order as the plugin's PlaylistList, so that indices in
    /// the two lists match.
    /// </summary>
    public class PluginVM : PluginTreeItemVM
    {
        protected IPlugin _plugin;
        private bool _IsDragOver = false;


        /// <summary>
        /// Not lazy: the playlist nodes are built here, after _plugin is set, because LoadChildren
        /// reads it. categoryVM must be non-null, since its PluginTree is copied.
        /// </summary>
        public PluginVM(IPlugin plugin, PluginTreeItemVM categoryVM)
            : base(categoryVM, false)
        {
            _plugin = plugin;
            PluginTree = categoryVM.PluginTree;
            LoadChildren();
        }

        /// <summary>
        /// Always exposes the plugin; assignments are ignored.
        /// </summary>
        public override object DataContext
        {
            get { return Plugin; }
            set { }
        }

        /// <summary>
        /// Nothing happens for plugins without playlists. The subscription is made once, here,
        /// against the plugin present at construction.
        /// </summary>
        protected override void LoadChildren()
        {
            if (_plugin is IPlaylistFramework)
            {
                foreach (IPluginPlaylist playlistPlugin in ((IPlaylistFramework)_plugin).PlaylistList)
                {
                    Children.Add(new PluginPlaylistVM(playlistPlugin, this));
                }
                ((IPlaylistFramework)_plugin).PlaylistList.CollectionChanged +=
                  PlaylistList_CollectionChanged;
            }
        }

        /// <summary>
        /// Each action is applied by position to Children. Example: two playlists added at
        /// NewStartingIndex 3 become children 3 and 4, in order.
        /// </summary>
        void PlaylistList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    int index = e.NewStartingIndex;
                    PluginPlaylistVM newPluginPlaylistVM = null;

                    foreach (IPluginPlaylist newItem in e.NewItems)
                    {
                        newPluginPlaylistVM = new PluginPlaylistVM(newItem, this);
                        Children.Insert(index++, newPluginPlaylistVM);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (IPluginPlaylist oldItem in e.OldItems)
                    {
                        // Removal finds the node by playlist name, not by index. With duplicate
                        // names, the first node carrying that name is removed.
                        PluginPlaylistVM removePlaylistVM = FindPluginPlaylistVM(oldItem.Name);
                        if (removePlaylistVM != null)
                        {
                            Children.Remove(removePlaylistVM);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Moves a single item, from OldStartingIndex to NewStartingIndex.
                    Children.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    index = e.NewStartingIndex;
                    foreach (IPluginPlaylist newItem in e.NewItems)
                    {
                        // Replaced positions get fresh view models, and the old nodes leave
                        // Children.
                        Children[index++] = new PluginPlaylistVM(newItem, this);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset empties the node without rebuilding it from the playlist list.
                    Children.Clear();
                    break;
            }
        }

        /// <summary>
        /// Returns null at once for plugins without playlists. Otherwise it compares names with
        /// ordinal string equality and returns the first match.
        /// </summary>
        public PluginPlaylistVM FindPluginPlaylistVM(string name)
        {
            if (_plugin is IPlaylistFramework)
            {
                foreach (PluginPlaylistVM playlistVM in Children)
                {
                    if (playlistVM.PluginPlaylist.Name == name)
                        return playlistVM;
                }
            }
            return null;
        }

        public IPlugin Plugin
        {
            get { return _plugin; }
            // A new plugin only raises Plugin. The existing children and the subscription made in
            // LoadChildren stay as they were.
            set
            {
                if (_plugin == value)
                    return;
                _plugin = value;
                OnPropertyChanged("Plugin");
            }
        }

        /// <summary>
        /// Posted to the dispatcher, so the revert runs after the current selection change has
        /// finished. It clears this node's selection and plugin flag, then asks the current
        /// plugin's host tree to go back to the current plugin and marks that plugin selected
        /// again.
        /// </summary>
        private void RevertSelectedTreeViewItem()
        {
            //When clicked a category or sub device, restore to existing plugin's visiblity status which has been selected.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this != null)
                {
                    this.IsSelected = false;
                    Plugin.IsPluginTreeItemSelected = false;
                    Plugin.OnPluginTreeItemSelected(false);
                }

                // Each link is checked because the current plugin may be unset or not attached to
                // a host with a tree.
                if (PluginTree != null && PluginTree.CurrentPlugin != null && PluginTree.CurrentPlugin.PluginHost != null && PluginTree.CurrentPlugin.PluginHost.PluginTree != null)
                {
                    PluginTree.CurrentPlugin.PluginHost.PluginTree.GotoPlugin(PluginTree.CurrentPlugin);
                    PluginTree.CurrentPlugin.IsPluginTreeItemSelected = true;
                    PluginTree.CurrentPlugin.OnPluginTreeItemSelected(true);
                }
            }), DispatcherPriority.Normal);
        }
        /// <summary>
        /// Runs on both selection and deselection. A switch happens only when this node becomes
        /// selected and its plugin is not already current. PluginTree and Plugin must be non-null,
        /// since the first check and the closing lines read them.
        /// </summary>
        protected override void OnSelected()
        {
            //When clicked a plugin
            if (this.IsSelected && Plugin != PluginTree.CurrentPlugin)
            {
                //Reverted to existing plugin if categorytype is 0(Device)          
                if (Plugin.CategoryType == PluginCategoryEnum.Device && !Plugin.IsLoading && Plugin is IDeviceHost && ((IDeviceHost)this.Plugin).DeviceHelper != null)
                {
                    // A device whose contents are still loading cannot become current yet, so the
                    // selection is reverted.
                    var ctl = this.Plugin as ILoadingDeviceContents;
                    if (ctl != null && !ctl.isContentsLoadingCompleted)
                    {
                        RevertSelectedTreeViewItem();
                        return;
                    }

                    // SkipOnSelectedOnce cancels exactly one selection: the flag is cleared and
                    // that selection is reverted.
                    if ((this.Plugin as IDeviceHost).SkipOnSelectedOnce)
                    {
                        (this.Plugin as IDeviceHost).SkipOnSelectedOnce = false;
                        RevertSelectedTreeViewItem();
                        return;
                    }
                }
                // A plugin with no host is not loaded and does not become current: the selection
                // goes back to the current plugin, which stays loaded.
                if (Plugin != null && Plugin.PluginHost == null)
                {
                    RevertSelectedTreeViewItem();
                    return;
                }

                // The old plugin is unloaded before the new one loads, so on this path the two are
                // not loaded at the same time.
                if (PluginTree.CurrentPlugin != null)
                {
                    PluginTree.CurrentPlugin.UnloadPlugin();
                }

                //Decide to change selected plugin
                //Prevent to be called about root context menu open event.
                if (Plugin != null)
                {
                    Plugin.LoadPlugin();
                    // First Loading
                    if (Plugin.IsPluginUpdateChecked == false)
                    {
                        // The update check starts on a load only while IsPluginUpdateChecked is
                        // still false.
                        Plugin.StartCheckPluginUpdateThread();
                    }
                }
                // CurrentPlugin is updated after the load, so a later selection of this same node
                // fails the guard above and loads nothing.
                PluginTree.CurrentPlugin = Plugin;
            }

            //Set IsPluginTreeItemSelected value 
            Plugin.IsPluginTreeItemSelected = this.IsSelected;
            Plugin.OnPluginTreeItemSelected(this.IsSelected);
        }
        public override void AddChildren(PluginTreeItemVM children)
        {
            // The child node is added first, then its playlist goes into the plugin's list while
            // PlaylistList_CollectionChanged is detached, so the node is not added a second time.
            base.AddChildren(children);

            if (children is PluginPlaylistVM && Plugin is IPlaylistFramework)
            {
                IPlaylistFramework playlistPlugin = (IPlaylistFramework)Plugin;
                playlistPlugin.PlaylistList.CollectionChanged -= PlaylistList_CollectionChanged;
                playlistPlugin.PlaylistList.Add(((PluginPlaylistVM)children).PluginPlaylist);
                playlistPlugin.PlaylistList.CollectionChanged += PlaylistList_CollectionChanged;
            }
        }
        /// <summary>
        /// Mirrors AddChildren. With the handler detached, the plugin-side removal is not applied a
        /// second time to Children, which the base call has already updated. Applying it again
        /// would search by name and could drop another node that shares the name.
        /// </summary>
        public override void RemoveChildren(PluginTreeItemVM children)
        {
            base.RemoveChildren(children);

            if (children is PluginPlaylistVM && Plugin is IPlaylistFramework)
            {
                IPlaylistFramework playlistPlugin = (IPlaylistFramework)Plugin;
                playlistPlugin.PlaylistList.CollectionChanged -= PlaylistList_CollectionChanged;
                playlistPlugin.PlaylistList.Remove(((PluginPlaylistVM)children).PluginPlaylist);
                playlistPlugin.PlaylistList.CollectionChanged += PlaylistList_CollectionChanged;
            }
        }

        /// <summary>
        /// The subscription keeps this view model reachable from the plugin's playlist list until
        /// it is detached here.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (Plugin is IPlaylistFramework)
            {
                ((IPlaylistFramework)_plugin).PlaylistList.CollectionChanged -=
                                PlaylistList_CollectionChanged;
            }
        }

        /// <summary>
        /// Redirects the inherited flag to IsDragOver: reading always gives false and writing sets
        /// IsDragOver. So Parent.IsDragOverPluginTreeItem = true highlights a parent that is itself
        /// a PluginVM.
        /// </summary>
        public override bool IsDragOverPluginTreeItem
        {
            get { return false; }
            set
            {
                IsDragOver = value;
            }
        }
        public virtual bool IsDragOver
        {
            get { return _IsDragOver; }
            // Raises the notification on every set, even when the value is unchanged.
            set
            {
                _IsDragOver = value;
                OnPropertyChanged("IsDragOver");
            }
        }
        /// <summary>
        /// Keeps each dropped file whose media type, as reported by the host's FileFormatManager,
        /// has a bit in any of the four masks. If at least one file is kept, dropInfo.Data is
        /// replaced by a new file-drop DataObject holding only those files; for example, three
        /// files with one matching no mask leave two. If none is kept, the data is left as it was
        /// and false is returned. Needs dropInfo.Data to be a DataObject and the plugin to have a
        /// host.
        /// </summary>
        public bool CheckIsVaildFile(DropInfo dropInfo)
        {
            DataObject dragDropData = dropInfo.Data as DataObject;
            System.Collections.Specialized.StringCollection filelist = dragDropData.GetFileDropList();
            StringCollection insertFilelist = new StringCollection();
            bool exitFile = false;

            foreach (string file in filelist)
            {
                EMediaType type = this.Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(file);
                bool isAllIdType = (type & EMediaType.EMediaType_ALL_ID_MASK) > 0 ? true : false;
                bool isAllExtType = (type & EMediaType.EMediaType_ALL_EXT_MASK) > 0 ? true : false;
                bool isAllNotSpportType = (type & EMediaType.EMediaType_NOT_SUPPORT_MASK) > 0 ? true : false;
                bool isAllSupportType = (type & EMediaType.EMediaType_SUPPORT_MASK) > 0 ? true : false;

                if (isAllIdType || isAllExtType || isAllNotSpportType || isAllSupportType)
                {
                    insertFilelist.Add(file);
                    exitFile = true;
                }
            }

            if (exitFile)
            {
                System.Windows.DataObject insertDataObj = new System.Windows.DataObject(DataFormats.FileDrop, insertFilelist);
                insertDataObj.SetFileDropList(insertFilelist);
                dropInfo.Data = insertDataObj;
            }

            return exitFile;
        }
        /// <summary>
        /// External drags (GetDragFrom gives None) highlight the parent instead of this node. They
        /// are refused unless CheckIsVaildFile keeps at least one file. Internal drags highlight
        /// the category or device host above the plugin under the pointer, but only when that
        /// plugin is Local or Remote.
        /// </summary>
        public override void DragOver(DropInfo dropInfo)
        {
            DragFromType dragFromType = GetDragFrom(dropInfo);

            if (dragFromType == DragFromType.None)
            {
                IsDragOver = false;

                if (Parent != null)
                    Parent.IsDragOverPluginTreeItem = true;

                if (!CheckIsVaildFile(dropInfo))
                {
                    dropInfo.Effects = System.Windows.DragDropEffects.None;
                    return;
                }
            }
            else if (Parent != null)
            {
                var targetItem = dropInfo.ActualDropTarget as FrameworkElement;
                if (targetItem != null)
                {
                    bool mouseOverCenter = (targetItem.DataContext is DeviceHostVM || targetItem.DataContext is PluginCategoryVM) ? true : false;
                    if (targetItem != null && !mouseOverCenter)
                    {
                        var pluginVM = targetItem.DataContext as PluginVM;
                        if (pluginVM != null && (pluginVM.Plugin.CategoryType == PluginCategoryEnum.Local || pluginVM.Plugin.CategoryType == PluginCategoryEnum.Remote))
                        {
                            var pVM = pluginVM.Parent as PluginCategoryVM;
                            if (pVM != null)
                            {
                                pVM.IsDragOver = true;
                            }
                            else
                            {
                                var tempParent = pluginVM.Parent as DeviceHostVM;
                                if (tempParent != null)
                                {
                                    tempParent.IsDragOver = true;
                                }
                            }
                        }
                    }
                }
            }

            // ICS and device drags get Copy only over Local or Remote plugins. Any other drag is
            // refused if it started in this plugin's own main view. Plugin.DragOver runs last and
            // can still change the effect.
            if (Plugin != null)
            {
                PluginCategoryEnum categoryType = Plugin.CategoryType;

                if (dragFromType == DragFromType.DragFrom_ICS)
                {
                    if (categoryType == PluginCategoryEnum.Local || categoryType == PluginCategoryEnum.Remote)
                        dropInfo.Effects = System.Windows.DragDropEffects.Copy;
                }
                else if (dragFromType == DragFromType.DragFrom_Device)
                {
                    if (categoryType == PluginCategoryEnum.Local || categoryType == PluginCategoryEnum.Remote)
                        dropInfo.Effects = System.Windows.DragDropEffects.Copy;
                }
                else if (IsDragFromSamePlugin(dropInfo))
                {
                    dropInfo.Effects = System.Windows.DragDropEffects.None;
                    return;
                }

                if (dragFromType != DragFromType.None)
                {
                    DataObject iDataObject = dropInfo.Data as DataObject;
                    if(iDataObject != null)
                    {
                        // Before the plugin sees an internal drag, the IsCheckContentsType entry
                        // is set to true in its data object.
                        iDataObject.SetData(DragDropOptions.IsCheckContentsType.Name, true);
                    }
                }

                Plugin.DragOver(dropInfo);
            }
        }
        /// <summary>
        /// Compares, with Equals, the DataContext of the element the drag started from against the
        /// DataContext of this plugin's MainView. Returns false when there is no drag info, the
        /// source is not a FrameworkElement, or the plugin has no main view.
        /// </summary>
        private bool IsDragFromSamePlugin(DropInfo dropInfo)
        {
            if (dropInfo.DragInfo != null)
            {
                FrameworkElement sourceElement = dropInfo.DragInfo.VisualSource as FrameworkElement;
                if (sourceElement != null)
                {
                    object sourceObject = sourceElement.DataContext;
                    if (this.Plugin.MainView != null)
                    {
                        object currentObject = this.Plugin.MainView.DataContext;
                        return sourceObject.Equals(currentObject);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Clears the highlight on this node and its parent first. An ICS drag released over an
        /// element whose DataContext is a Local PluginVM ends here without reaching the plugin;
        /// every other drop goes to Plugin.Drop.
        /// </summary>
        public override void Drop(DropInfo dropInfo)
        {
            IsDragOver = false;

            if (Parent != null)
            {
                Parent.IsDragOverPluginTreeItem = false;
            }

            if (Plugin != null)
            {
                DragFromType dragFromType = GetDragFrom(dropInfo);
                PluginCategoryEnum categoryType = Plugin.CategoryType;

                if (Parent != null)
                {
                    var targetItem = dropInfo.ActualDropTarget as FrameworkElement;
                    if (targetItem != null)
                    {
                        bool mouseOverCenter = (targetItem.DataContext is DeviceHostVM || targetItem.DataContext is PluginCategoryVM) ? true : false;
                        if (targetItem != null && !mouseOverCenter)
                        {
                            var pluginVM = targetItem.DataContext as PluginVM;
                            if (pluginVM != null)
                            {
                                if (pluginVM.Plugin.CategoryType == PluginCategoryEnum.Local && dragFromType == DragFromType.DragFrom_ICS)
                                    return;
                            }
                        }
                    }
                }


                Plugin.Drop(dropInfo);
            }
        }
    }
}
