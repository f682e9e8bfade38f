using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Framework;

namespace Kies.Interface.MainUI
{
    /// <summary>
    /// The main menu: category items (File, Edit, ...) holding items that plugins and the shell
    /// give commands to; an item is found by its category's header and its own header (or Tag).
    /// </summary>
    public interface IMenuControl
    {
        List<MenuItem> CategoryMenuItemList { get; }

        void AddCategoryMenu(MenuItem categoryMenuItem);

        void AddMenu(MenuItem menuItem, string categoryHeader);

        void AddSeperator(string categoryHeader);

        void AddVisibilityBindedSeparator(string categoryHeader, Separator separator);

        MenuItem GetSubMenu(string header, MenuItem parentMenuItem);

        MenuItem GetCategorySubMenu(string categoryHeader, string header);

        void SetMenuCommand(string categoryHeader, string header, ICommand command);

        void HideMenuCommand(string categoryHeader, string header);

        void ShowMenuCommand(string categoryHeader, string header);

        void InitializeMenuCommand();
    }

    /// <summary>
    /// The status bar's messages and tasks.
    /// </summary>
    public interface IProgressManager
    {
        void RegisterMessage(string message);
    }

    public interface IClipboardManager
    {
    }

    public interface IPopupFrameCount
    {
        int GetPopupFrameCount { get; }
    }

    public interface IPopupFramePluginHost
    {
        IPluginHost GetPluginHost { get; }
    }

    public delegate void RichInfoAreaWidth(double width);

    /// <summary>
    /// A plugin view with an information area at its side whose width can change.
    /// </summary>
    public interface IRichInfoArea
    {
        event RichInfoAreaWidth RichInfoAreaWidthChanged;
    }

    public interface IViewProperties
    {
        ICommand GetViewPropertiesCommand { get; }
    }

    public interface IViewInWindowsExplorer
    {
        ICommand GetViewInWindowsExplorerCommand { get; }
    }
}
