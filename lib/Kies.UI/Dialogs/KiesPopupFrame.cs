/*
 * Hosts a given control in a modal window built anew for each call and sized to the control, and
 * tracks how many such windows are open through a static counter that other code can read. Callers
 * choose resizability, taskbar presence and topmost state, and the shorter overloads turn off
 * whichever of the three they leave out.
 */
using System.Windows;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// A modal frame window around a Kies popup control. The control ends it by setting the
    /// frame's DialogResult (Window.GetWindow(control)) or by closing it; Show returns whether it
    /// ended with DialogResult true.
    /// </summary>
    public class KiesPopupFrame : Window
    {
        /// <summary>
        /// Rises by one for each Show still waiting on ShowDialog, so a popup opened from within
        /// another makes the count two.
        /// </summary>
        private static int _kiesPopupFrameCount = 0;

        public static int KiesPopupFrameCount
        {
            get { return _kiesPopupFrameCount; }
        }

        public static bool Show(Window owner, FrameworkElement content, string title)
        {
            return Show(owner, content, title, false, false, false);
        }

        public static bool Show(Window owner, FrameworkElement content, string title, bool isResizable)
        {
            return Show(owner, content, title, isResizable, false, false);
        }

        public static bool Show(Window owner, FrameworkElement content, string title, bool isResizable, bool showInTaskbar, bool isTopmost)
        {
            KiesPopupFrame frame = new KiesPopupFrame();
            frame.Title = title;
            frame.Content = content;
            frame.SizeToContent = SizeToContent.WidthAndHeight;
            frame.ResizeMode = isResizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            frame.ShowInTaskbar = showInTaskbar;
            frame.Topmost = isTopmost;
            // Only a loaded owner is taken, since WPF refuses an Owner window that has not been
            // shown; otherwise the frame centres on the screen.
            if (owner != null && owner.IsLoaded)
            {
                frame.Owner = owner;
                frame.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                frame.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            _kiesPopupFrameCount++;
            try
            {
                return frame.ShowDialog() == true;
            }
            finally
            {
                // The finally keeps the count right even when ShowDialog throws, and clearing
                // Content detaches the control so the caller can host it again elsewhere.
                _kiesPopupFrameCount--;
                frame.Content = null;
            }
        }
    }
}
