// Stand-in for Microsoft.WindowsAPICodePack.Taskbar (the Windows 7 taskbar thumbnail toolbar),
// which no registry serves here: only what the player bar calls. On Windows 7 (NT 6.1) and later
// AddButtons gives the buttons to the shell's taskbar list (ITaskbarList3) and hooks the window's
// messages, so a button the taskbar reports clicked raises its Click; a changed Enabled, Icon or
// Tooltip is passed on to the shown button.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;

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
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1); }
        }

        public ThumbnailToolBarManager ThumbnailToolBars
        {
            get { return _thumbnailToolBars; }
        }
    }

    public class ThumbnailToolBarManager
    {
        private const int WM_COMMAND = 0x0111;
        private const int THBN_CLICKED = 0x1800;
        private static ITaskbarList3 _taskbarList;
        private HwndSourceHook _hook;

        internal static ITaskbarList3 TaskbarList
        {
            get
            {
                if (_taskbarList == null)
                {
                    _taskbarList = (ITaskbarList3)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("56FDF344-FD6D-11d0-958A-00A0C90629F4")));
                    _taskbarList.HrInit();
                }
                return _taskbarList;
            }
        }

        public void AddButtons(IntPtr windowHandle, params ThumbnailToolBarButton[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].WindowHandle = windowHandle;
                buttons[i].Id = (uint)i;
            }

            // The taskbar takes the buttons only once it has made the window's taskbar button, which
            // it tells by TaskbarButtonCreated (again after Explorer restarts): an earlier add fails
            // and is made again then. A click comes as WM_COMMAND, the button's id in its low word.
            // The hook is kept here so it lives as long as the toolbar.
            int buttonCreated = RegisterWindowMessage("TaskbarButtonCreated");
            _hook = (IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
            {
                int id = (int)(wParam.ToInt64() & 0xFFFF);
                if (msg == buttonCreated)
                {
                    Add(windowHandle, buttons);
                }
                else if (msg == WM_COMMAND && (wParam.ToInt64() >> 16 & 0xFFFF) == THBN_CLICKED && id < buttons.Length)
                {
                    buttons[id].OnClick();
                    handled = true;
                }
                return IntPtr.Zero;
            };
            HwndSource.FromHwnd(windowHandle).AddHook(_hook);
            Add(windowHandle, buttons);
        }

        private static void Add(IntPtr windowHandle, ThumbnailToolBarButton[] buttons)
        {
            TaskbarList.ThumbBarAddButtons(windowHandle, (uint)buttons.Length, Array.ConvertAll(buttons, b => b.Native));
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegisterWindowMessage(string message);
    }

    public class ThumbnailButtonClickedEventArgs : EventArgs
    {
    }

    public class ThumbnailToolBarButton
    {
        private const uint THB_ICON = 0x2, THB_TOOLTIP = 0x4, THB_FLAGS = 0x8, THBF_DISABLED = 0x1;
        private Icon _icon;
        private string _tooltip;
        private bool _enabled = true;

        public ThumbnailToolBarButton(Icon icon, string tooltip)
        {
            _icon = icon;
            _tooltip = tooltip;
        }

        public event EventHandler<ThumbnailButtonClickedEventArgs> Click;

        public Icon Icon
        {
            get { return _icon; }
            set { if (_icon != value) { _icon = value; Update(); } }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set { if (_tooltip != value) { _tooltip = value; Update(); } }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { if (_enabled != value) { _enabled = value; Update(); } }
        }

        // The window whose toolbar holds the button (zero until AddButtons), and its id there.
        internal IntPtr WindowHandle { get; set; }

        internal uint Id { get; set; }

        internal THUMBBUTTON Native
        {
            get
            {
                return new THUMBBUTTON
                {
                    dwMask = THB_ICON | THB_TOOLTIP | THB_FLAGS, iId = Id, hIcon = _icon != null ? _icon.Handle : IntPtr.Zero,
                    szTip = _tooltip, dwFlags = _enabled ? 0 : THBF_DISABLED
                };
            }
        }

        internal void OnClick()
        {
            Click?.Invoke(this, new ThumbnailButtonClickedEventArgs());
        }

        private void Update()
        {
            if (WindowHandle != IntPtr.Zero)
            {
                ThumbnailToolBarManager.TaskbarList.ThumbBarUpdateButtons(WindowHandle, 1, new[] { Native });
            }
        }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct THUMBBUTTON
    {
        public uint dwMask;
        public uint iId;
        public uint iBitmap;
        public IntPtr hIcon;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szTip;
        public uint dwFlags;
    }

    // The shell's taskbar list, its methods in vtable order (ITaskbarList, ITaskbarList2, then
    // ITaskbarList3 up to the two used here).
    [ComImport, Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eedaf"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITaskbarList3
    {
        void HrInit();
        void AddTab(IntPtr hwnd);
        void DeleteTab(IntPtr hwnd);
        void ActivateTab(IntPtr hwnd);
        void SetActiveAlt(IntPtr hwnd);
        void MarkFullscreenWindow(IntPtr hwnd, bool fullscreen);
        void SetProgressValue(IntPtr hwnd, ulong completed, ulong total);
        void SetProgressState(IntPtr hwnd, int flags);
        void RegisterTab(IntPtr hwndTab, IntPtr hwndMdi);
        void UnregisterTab(IntPtr hwndTab);
        void SetTabOrder(IntPtr hwndTab, IntPtr hwndInsertBefore);
        void SetTabActive(IntPtr hwndTab, IntPtr hwndMdi, uint reserved);

        [PreserveSig]
        int ThumbBarAddButtons(IntPtr hwnd, uint count, [MarshalAs(UnmanagedType.LPArray)] THUMBBUTTON[] buttons);

        [PreserveSig]
        int ThumbBarUpdateButtons(IntPtr hwnd, uint count, [MarshalAs(UnmanagedType.LPArray)] THUMBBUTTON[] buttons);
    }
}
