using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.MainUI;
using Kies.MVVM;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The main menu: category items (File, Edit, ...) whose items are found by the category's
    /// header and their own header, or their Tag where the header is formatted text.
    /// </summary>
    public class MenuControl : Menu, IMenuControl
    {
        /// <summary>
        /// The command of an item no one has given a command yet: it cannot execute, so the item
        /// shows disabled and a shortcut finding it does nothing.
        /// </summary>
        private static readonly ICommand DisabledCommand = new RelayCommand(execute => { }, canExecute => false);

        private readonly List<MenuItem> _categoryMenuItemList = new List<MenuItem>();

        public List<MenuItem> CategoryMenuItemList
        {
            get { return _categoryMenuItemList; }
        }

        public void AddCategoryMenu(MenuItem categoryMenuItem)
        {
            _categoryMenuItemList.Add(categoryMenuItem);
            Items.Add(categoryMenuItem);
        }

        public void AddMenu(MenuItem menuItem, string categoryHeader)
        {
            GetCategoryMenu(categoryHeader).Items.Add(menuItem);
        }

        public void AddSeperator(string categoryHeader)
        {
            GetCategoryMenu(categoryHeader).Items.Add(new Separator());
        }

        public void AddVisibilityBindedSeparator(string categoryHeader, Separator separator)
        {
            GetCategoryMenu(categoryHeader).Items.Add(separator);
        }

        /// <summary>
        /// The item directly under parentMenuItem whose Header or Tag is header; null when none.
        /// </summary>
        public MenuItem GetSubMenu(string header, MenuItem parentMenuItem)
        {
            foreach (object item in parentMenuItem.Items)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem != null && (header.Equals(menuItem.Header) || header.Equals(menuItem.Tag)))
                {
                    return menuItem;
                }
            }

            return null;
        }

        public MenuItem GetCategorySubMenu(string categoryHeader, string header)
        {
            MenuItem categoryMenuItem = GetCategoryMenu(categoryHeader);
            return categoryMenuItem != null ? GetSubMenu(header, categoryMenuItem) : null;
        }

        public void ShowMenuCommand(string categoryHeader, string header)
        {
            SetVisibility(categoryHeader, header, Visibility.Visible);
        }

        public void SetMenuCommand(string categoryHeader, string header, ICommand command)
        {
            MenuItem menuItem = GetCategorySubMenu(categoryHeader, header);
            if (menuItem != null)
            {
                menuItem.Command = command;
            }
        }

        public void HideMenuCommand(string categoryHeader, string header)
        {
            SetVisibility(categoryHeader, header, Visibility.Collapsed);
        }

        /// <summary>
        /// Gives every item without a command, in every category, the disabled command.
        /// </summary>
        public void InitializeMenuCommand()
        {
            foreach (MenuItem categoryMenuItem in _categoryMenuItemList)
            {
                InitializeMenuCommand(categoryMenuItem);
            }
        }

        private void InitializeMenuCommand(MenuItem parentMenuItem)
        {
            foreach (object item in parentMenuItem.Items)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem == null)
                {
                    continue;
                }

                // An item holding a submenu keeps no command, so it still opens.
                if (menuItem.Items.Count > 0)
                {
                    InitializeMenuCommand(menuItem);
                }
                else if (menuItem.Command == null)
                {
                    menuItem.Command = DisabledCommand;
                }
            }
        }

        private MenuItem GetCategoryMenu(string categoryHeader)
        {
            return _categoryMenuItemList.Find(categoryMenuItem => categoryHeader.Equals(categoryMenuItem.Header));
        }

        private void SetVisibility(string categoryHeader, string header, Visibility visibility)
        {
            MenuItem menuItem = GetCategorySubMenu(categoryHeader, header);
            if (menuItem != null)
            {
                menuItem.Visibility = visibility;
            }
        }
    }
}
