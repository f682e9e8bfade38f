namespace Kies.MainFrame
{
    /// <summary>
    /// Tree node of one plugin category; its plugin nodes are kept in step with the category's
    /// plugin list.
    /// </summary>
    public class PluginCategoryVM : PluginTreeItemVM
    {
        public readonly PluginCategory _pluginCategory;
        private bool _isDragOver = false;

        public PluginCategoryVM(PluginCategory pluginCategory, PluginTree pluginTree)
            : base(null, false)
        {
            _pluginCategory = pluginCategory;
            PluginTree = pluginTree;
        }

        public Kies.Interface.Framework.PluginCategoryEnum CategoryType
        {
            get { return _pluginCategory.Type; }
        }

        public string Name
        {
            get { return _pluginCategory.Name; }
        }

        public override void AddChildren(PluginTreeItemVM children)
        {
            base.AddChildren(children);
            _pluginCategory.PluginList.Add(((PluginVM)children).Plugin);
        }

        public override void RemoveChildren(PluginTreeItemVM children)
        {
            base.RemoveChildren(children);
            _pluginCategory.PluginList.Remove(((PluginVM)children).Plugin);
        }

        /// <summary>
        /// A category shows drags over it with IsDragOver, never as a tree item.
        /// </summary>
        public override bool IsDragOverPluginTreeItem
        {
            get { return false; }
            set { IsDragOver = value; }
        }

        public bool IsDragOver
        {
            get { return _isDragOver; }
            set
            {
                _isDragOver = value;
                OnPropertyChanged("IsDragOver");
            }
        }
    }
}
