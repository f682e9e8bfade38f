/*
 * Base view model for one node of the plugin tree. It holds the parent link, an observable child
 * list and the selection, expansion, edit, context-menu and update-badge state that the view binds
 * to, and each property raises a change only when its value differs. Children can be loaded
 * lazily: a shared placeholder child keeps the expander visible until the first expansion runs
 * LoadChildren, which subclasses override. Selecting a node calls OnSelected, another override
 * point. Mouse, context-menu and drag commands are created on first access and can always execute,
 * and the drop-target methods here refuse every drop until a subclass replaces them.
 */
using System.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Framework;
using GongSolutions.Wpf.DragDrop;
using Kies.MVVM;
using Kies.UI.Controls;
using Kies.Interface.Util;
using System.Windows.Shell;
using System.Windows.Media.Effects;

namespace Kies.MainFrame
{
    /// <summary>
    /// A null parent marks a top-level node. IsExpanded stops climbing there, but
    /// ContextMenuOpeningCommand_Execute reads Parent.Children and so needs a parent.
    /// </summary>
    public class PluginTreeItemVM : ViewModelBase, IPluginTreeItem, IDropTarget
    {
        #region member variable
        /// <summary>
        /// Holds child view models only. The placeholder DummyChild may sit here as the single
        /// entry until children are loaded or added.
        /// </summary>
        private readonly ObservableCollection<PluginTreeItemVM> _children;
        private readonly PluginTreeItemVM _parent;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _IsContextMenuOpen = false;
        protected bool _isInEditMode = false;

        private int _UpdateItemCount = 0;
        private bool _IsUsedUpdateAnimation = false;
        private bool _IsVisiblityOfCancelButton = false;

        private RelayCommand _ContextMenuOpeningCommand;
        private RelayCommand _ContextMenuClosingCommand;
        private RelayCommand _previewMouseLeftButtonUpCommand;
        private RelayCommand _PreviewDragEnterCommand;
        private RelayCommand _PreviewDragLeaveCommand;
        private RelayCommand _PreviewMouseRightButtonUpCommand;
        #endregion


        #region member property
        /// <summary>
        /// Not assigned in this class; PluginVM copies it from its parent node when it is built.
        /// </summary>
        public IPluginTree PluginTree { get; set; }
        public PluginTreeItemVM Parent
        {
            get { return _parent; }
        }
        public ObservableCollection<PluginTreeItemVM> Children
        {
            get { return _children; }
        }

        public virtual object DataContext { get; set; }
        public virtual ContextMenu ContextMenu { get; set; }
        /// <summary>
        /// True only while the placeholder is the one and only child, that is, before children have
        /// been loaded or added.
        /// </summary>
        public bool HasDummyChild
        {
            get { return Children.Count == 1 && Children[0] == DummyChild; }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Expanding climbs the chain, so expanding a grandchild also expands its parent and
            // grandparent. The placeholder check runs on every set, even a collapse or an
            // unchanged value. Because the placeholder is removed before LoadChildren runs, a node
            // loads its children at most once.
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
                if (_isExpanded && _parent != null)
                { _parent.IsExpanded = true; }
                if (HasDummyChild)
                {
                    Children.Remove(DummyChild);
                    LoadChildren();
                }
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            // OnSelected runs after the notification and only on a real change, so overrides
            // already see the new value in IsSelected.
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                    OnSelected();
                }
            }
        }
        #endregion
        #region method
        /// <summary>
        /// With isLazyLoadChildren the node starts with the placeholder, so the view shows an
        /// expander before any real child exists.
        /// </summary>
        protected PluginTreeItemVM(PluginTreeItemVM parent, bool isLazyLoadChildren)
        {
            _parent = parent;
            _children = new ObservableCollection<PluginTreeItemVM>();
            if (isLazyLoadChildren)
                _children.Add(DummyChild);
        }

        /// <summary>
        /// Used only to build DummyChild. It leaves _children and _parent null, so the placeholder
        /// must never be expanded or searched.
        /// </summary>
        private PluginTreeItemVM()
        {

        }

        protected virtual void LoadChildren()
        {
        }

        /// <summary>
        /// Adding a real child discards the placeholder without calling LoadChildren. A lazy node
        /// that first gets a child this way never runs its own LoadChildren.
        /// </summary>
        public virtual void AddChildren(PluginTreeItemVM children)
        {
            if (HasDummyChild)
            {
                Children.Remove(DummyChild);
            }
            Children.Add(children);
        }
        public virtual void RemoveChildren(PluginTreeItemVM children)
        {
            Children.Remove(children);
        }
        protected virtual void OnSelected()
        {

        }

        #endregion

        #region IPluginTreeItem method
        public bool IsContextMenuOpen
        {
            get { return _IsContextMenuOpen; }
            set
            {
                if (_IsContextMenuOpen != value)
                {
                    _IsContextMenuOpen = value;
                    OnPropertyChanged("IsContextMenuOpen");
                }
            }
        }

        public virtual bool IsEditable { get; set; }
        public virtual bool IsDragOverPluginTreeItem { get; set; }
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                if (_isInEditMode != value)
                {
                    _isInEditMode = value; OnPropertyChanged("IsInEditMode");
                }
            }
        }


        public int UpdateItemCount
        {
            get { return _UpdateItemCount; }
            set
            {
                if (_UpdateItemCount != value)
                {
                    _UpdateItemCount = value;
                    OnPropertyChanged("UpdateItemCount");
                }
            }
        }

        public bool IsUsedUpdateAnimation
        {
            get { return _IsUsedUpdateAnimation; }
            set
            {
                if (_IsUsedUpdateAnimation != value)
                {
                    _IsUsedUpdateAnimation = value;
                    OnPropertyChanged("IsUsedUpdateAnimation");
                }
            }
        }

        public bool IsVisiblityOfCancelButton
        {
            get { return _IsVisiblityOfCancelButton; }
            set
            {
                if (_IsVisiblityOfCancelButton != value)
                {
                    _IsVisiblityOfCancelButton = value;
                    OnPropertyChanged("IsVisiblityOfCancelButton");
                }
            }
        }

        /// <summary>
        /// The parameter is the mouse event args, not the sender. A right click on a playlist row
        /// in edit mode moves focus to the row's EditableTextBlock. The hit element can be the
        /// row's Border, whose child DockPanel holds the text block, or an Image, whose parent
        /// DockPanel does. Other sources, and rows not in edit mode, are ignored.
        /// </summary>
        public void PreviewMouseRightButtonUpCommand_Execute(object sender)
        {
            MouseButtonEventArgs mouseButtonEventArgs = sender as MouseButtonEventArgs;
            if (mouseButtonEventArgs != null)
            {
                Border border = mouseButtonEventArgs.OriginalSource as Border;
                if (border != null)
                {
                    PluginPlaylistVM affectedPlaylistItem = border.DataContext as PluginPlaylistVM;
                    if (affectedPlaylistItem != null && affectedPlaylistItem.IsInEditMode)
                    {
                        DockPanel borderChild = border.Child as DockPanel;
                        if (borderChild != null)
                        {
                            foreach (UIElement item in borderChild.Children)
                            {
                                EditableTextBlock editableTextBlock = item as EditableTextBlock;
                                if (editableTextBlock != null) { editableTextBlock.Focus(); } //LostFocus event trigger when right button up on in edit mode
                            }
                        }
                    }
                }
                else
                {
                    Image image = mouseButtonEventArgs.OriginalSource as Image;
                    if (image != null)
                    {
                        PluginPlaylistVM affectedPlaylistItem = image.DataContext as PluginPlaylistVM;
                        if (affectedPlaylistItem != null && affectedPlaylistItem.IsInEditMode)
                        {
                            DockPanel imageParent = image.Parent as DockPanel;
                            if (imageParent != null)
                            {
                                foreach (UIElement item in imageParent.Children)
                                {
                                    EditableTextBlock editableTextBlock = item as EditableTextBlock;
                                    if (editableTextBlock != null) { editableTextBlock.Focus(); } //LostFocus event trigger when right button up on in edit mode
                                }
                            }
                        }
                    }
                }
            }
        }

        public ICommand PreviewMouseRightButtonUpCommand
        {
            // Built on first access and always executable; the commands below follow the same
            // pattern.
            get { return _PreviewMouseRightButtonUpCommand ?? (_PreviewMouseRightButtonUpCommand = new RelayCommand(new Action<object>(PreviewMouseRightButtonUpCommand_Execute), param => true)); }
        }
        /// <summary>
        /// Opening a menu here clears the open-menu flag on every sibling, including this node,
        /// which sets it again at the end. It then deselects this node's children in order. The
        /// loop stops at the first child with an open menu, or at once when a child's Parent is
        /// exactly a DeviceHostVM.
        /// </summary>
        public void ContextMenuOpeningCommand_Execute(object sender)
        {
            ContextMenu cm = sender as ContextMenu;
            if (cm != null)
                cm.Opened += new RoutedEventHandler(cm_Opened);

            foreach (PluginTreeItemVM child in Parent.Children)
            {
                child.IsContextMenuOpen = false;
            }
            foreach (PluginTreeItemVM child in Children)
            {
                if (child.Parent.GetType() == typeof(DeviceHostVM))
                    break;
                if (child.IsContextMenuOpen)
                    break;

                child.IsSelected = false;
            }

            // Selection goes to the dispatcher at Loaded priority, so IsSelected and OnSelected
            // change after this command returns. IsContextMenuOpen, by contrast, becomes true
            // immediately.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { if (this != null) IsSelected = true; }));
            IsContextMenuOpen = true;
        }

        private void cm_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu cm = sender as ContextMenu;
            if (cm != null)
            {
                cm.Focus();
                cm.Opened -= new RoutedEventHandler(cm_Opened);
            }
        }
        public void ContextMenuClosingCommand_Execute()
        {
            IsContextMenuOpen = false;
        }
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                if (_ContextMenuOpeningCommand == null)
                {
                    _ContextMenuOpeningCommand = new RelayCommand(ContextMenuOpeningCommand_Execute, canexecute => true);
                }
                return _ContextMenuOpeningCommand;
            }
        }
        public ICommand ContextMenuClosingCommand
        {
            get
            {
                if (_ContextMenuClosingCommand == null)
                {
                    _ContextMenuClosingCommand = new RelayCommand(execute => ContextMenuClosingCommand_Execute(), canexecute => true);
                }
                return _ContextMenuClosingCommand;
            }
        }

        public ICommand PreviewMouseLeftButtonUpCommand
        {
            get
            {
                if (_previewMouseLeftButtonUpCommand == null)
                {
                    _previewMouseLeftButtonUpCommand = new RelayCommand(PreviewMouseLeftButtonUpCommand_Execute, canexecute => true);
                }
                return _previewMouseLeftButtonUpCommand;
            }
        }
        /// <summary>
        /// Releasing the left button ends any drag-over highlight on this node.
        /// </summary>
        public void PreviewMouseLeftButtonUpCommand_Execute(object sender)
        {
            IsDragOverPluginTreeItem = false;
        }
        public ICommand PreviewDragEnterCommand
        {
            get
            {
                return _PreviewDragEnterCommand ?? (_PreviewDragEnterCommand = new RelayCommand(execute => PreviewDragEnterCommand_Execute(), canexecute => true));
            }
        }

        /// <summary>
        /// Only playlist nodes react. Entering one clears the highlight on the category or device
        /// host two levels up, then highlights the playlist itself, so only one of those levels is
        /// marked.
        /// </summary>
        public virtual void PreviewDragEnterCommand_Execute()
        {
            if (this is PluginPlaylistVM)
            {
                PluginVM pluginVM = Parent as PluginVM;
                if (pluginVM != null)
                {
                    PluginCategoryVM pluginCategoryVM = pluginVM.Parent as PluginCategoryVM;
                    if (pluginCategoryVM != null)
                        pluginCategoryVM.IsDragOver = false;
                    else
                    {
                        DeviceHostVM deviceHostVM = pluginVM.Parent as DeviceHostVM;
                        if (deviceHostVM != null)
                            deviceHostVM.IsDragOver = false;
                    }
                }
                IsDragOverPluginTreeItem = true;
            }
        }

        public ICommand PreviewDragLeaveCommand
        {
            get
            {
                if (_PreviewDragLeaveCommand == null)
                {
                    _PreviewDragLeaveCommand = new RelayCommand(PreviewDragLeaveCommand_Execute, canexecute => true);
                }
                return _PreviewDragLeaveCommand;
            }
        }
        public void PreviewDragLeaveCommand_Execute(object sender)
        {
            IsDragOverPluginTreeItem = false;
        }
        // DragFrom Kies
        protected bool IsDragFromKies(DropInfo dropInfo)
        {
            // A drag counts as internal only when its data is a DataObject carrying the
            // IDragInfoObject format.
            DataObject data = dropInfo.Data as DataObject;
            return data != null && data.GetDataPresent(typeof(IDragInfoObject));
        }
        /// <summary>
        /// Returns the origin stored in the IDragInfoObject. It returns None when the drag is not
        /// internal or that object cannot be read, so callers treat None as "not an internal drag".
        /// </summary>
        protected DragFromType GetDragFrom(DropInfo dropInfo)
        {
            if (IsDragFromKies(dropInfo))
            {
                DataObject dragDropData = dropInfo.Data as DataObject;
                if (dragDropData != null)
                {
                    IDragInfoObject dragInfoObj = dragDropData.GetData(typeof(IDragInfoObject)) as IDragInfoObject;
                    if (dragInfoObj != null)
                        return dragInfoObj.DragFrom;
                }
                else
                    return DragFromType.None;
            }
            return DragFromType.None;
        }
        #endregion Drag

        #region IDropTarget method
        public virtual void DragOver(DropInfo dropInfo)
        {
            // Diable Default Drag
            dropInfo.Effects = DragDropEffects.None;
        }
        public virtual void Drop(DropInfo dropInfo)
        {
            // Diable Default Drag
            dropInfo.Effects = DragDropEffects.None;
        }
        #endregion

        #region static
        /// <summary>
        /// One shared instance is the placeholder for every lazy node; HasDummyChild compares
        /// against it by reference.
        /// </summary>
        private static readonly PluginTreeItemVM DummyChild = new PluginTreeItemVM();
        #endregion

        /// <summary>
        /// Searches direct children only and compares plugins by reference. Every child must be a
        /// PluginVM, because the foreach casts each one and a placeholder or other node type would
        /// throw.
        /// </summary>
        public PluginVM FindPluginVM(IPlugin findPlugin)
        {
            foreach (PluginVM childVM in Children)
            {
                if (childVM.Plugin == findPlugin)
                    return childVM;
            }
            return null;
        }

        /// <summary>
        /// Matches the full runtime type name of each child's plugin and looks one level deeper
        /// under device hosts. A DeviceHostVM's children are checked before the host itself, so a
        /// child plugin of that type wins. Returns null when nothing matches. The same PluginVM
        /// cast rule applies to both levels.
        /// </summary>
        public PluginVM FindPluginVM(String pluginTypeFullName)
        {
            foreach (PluginVM childVM in Children)
            {
                if (childVM is DeviceHostVM)
                {
                    if (childVM.Children != null && childVM.Children.Count > 0)
                    {
                        foreach (PluginVM deviceHostChildVM in childVM.Children)
                        {
                            if (deviceHostChildVM.Plugin.GetType().FullName.Equals(pluginTypeFullName))
                                return deviceHostChildVM;
                        }
                    }
                }
                if (childVM.Plugin.GetType().FullName.Equals(pluginTypeFullName))
                    return childVM;
            }
            return null;
        }
    }
}
