// Stand-in for Microsoft.WindowsAPICodePack.Taskbar (the Windows 7 taskbar thumbnail toolbar),
// which no registry serves here. There is no Windows taskbar to draw the buttons on, so
// IsPlatformSupported is false and AddButtons places nothing.
using System;
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public class TaskbarManager
    {
        private static readonly TaskbarManager _instance = new TaskbarManager();
        private readonly ThumbnailToolBarManager _thumbnailToolBars = new ThumbnailToolBarManager();

        public static TaskbarManager Instance
        {
            get { return _instance; }
        }

        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        public ThumbnailToolBarManager ThumbnailToolBars
        {
            get { return _thumbnailToolBars; }
        }
    }

    public class ThumbnailToolBarManager
    {
        public void AddButtons(IntPtr windowHandle, params ThumbnailToolBarButton[] buttons)
        {
        }
    }

    public class ThumbnailButtonClickedEventArgs : EventArgs
    {
    }

    public class ThumbnailToolBarButton
    {
        public ThumbnailToolBarButton(Icon icon, string tooltip)
        {
            Icon = icon;
            Tooltip = tooltip;
            Enabled = true;
        }

        public event EventHandler<ThumbnailButtonClickedEventArgs> Click;

        public Icon Icon { get; set; }

        public string Tooltip { get; set; }

        public bool Enabled { get; set; }
    }
}
