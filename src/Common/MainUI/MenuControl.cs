using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The main menu.
    /// </summary>
    public class MenuControl : Menu, IMenuControl
    {
        private readonly List<MenuItem> _categoryMenuItemList = new List<MenuItem>();

        public List<MenuItem> CategoryMenuItemList
        {
            get { return _categoryMenuItemList; }
        }

        public void AddCategoryMenu(MenuItem categoryMenuItem)
        {
            throw new NotImplementedException();
        }

        public void AddMenu(MenuItem menuItem, string categoryHeader)
        {
            throw new NotImplementedException();
        }

        public void AddSeperator(string categoryHeader)
        {
            throw new NotImplementedException();
        }

        public void AddVisibilityBindedSeparator(string categoryHeader, Separator separator)
        {
            throw new NotImplementedException();
        }

        public MenuItem GetSubMenu(string header, MenuItem parentMenuItem)
        {
            throw new NotImplementedException();
        }

        public MenuItem GetCategorySubMenu(string categoryHeader, string header)
        {
            throw new NotImplementedException();
        }

        public void ShowMenuCommand(string categoryHeader, string header)
        {
            throw new NotImplementedException();
        }

        public void SetMenuCommand(string categoryHeader, string header, ICommand command)
        {
            throw new NotImplementedException();
        }

        public void HideMenuCommand(string categoryHeader, string header)
        {
            throw new NotImplementedException();
        }

        public void InitializeMenuCommand()
        {
            throw new NotImplementedException();
        }
    }
}
