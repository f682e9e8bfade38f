/*
 * Wraps the WPF file dialog and the Windows Forms folder dialog behind the Kies chooser
 * interfaces. Each wrapper owns one dialog, passes its properties through, and turns the dialog's
 * own result type into a plain bool.
 */
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The file and folder choosers; each get gives a new chooser.
    /// </summary>
    public class CommonDialog : ICommonDialog
    {
        public IOpenFileDialog OpenFileDlg
        {
            get { return new OpenFileDialog(); }
        }

        public IOpenFolderDialog OpenFolderDlg
        {
            get { return new OpenFolderDialog(); }
        }

        /// <summary>
        /// Chooses a file to open (Microsoft.Win32.OpenFileDialog).
        /// </summary>
        private class OpenFileDialog : IOpenFileDialog
        {
            /// <summary>
            /// The outer getter makes a new wrapper each time, so a caller must keep one instance:
            /// Filter set on it before ShowDialog applies, and FileName read from it afterwards
            /// gives the choice.
            /// </summary>
            private readonly Microsoft.Win32.OpenFileDialog _dialog = new Microsoft.Win32.OpenFileDialog();

            public string Filter
            {
                get { return _dialog.Filter; }
                set { _dialog.Filter = value; }
            }

            public string FileName
            {
                get { return _dialog.FileName; }
            }

            public bool ShowDialog()
            {
                // ShowDialog returns a nullable bool, so both false and null count as no choice.
                return _dialog.ShowDialog() == true;
            }
        }

        /// <summary>
        /// Chooses a folder (System.Windows.Forms.FolderBrowserDialog).
        /// </summary>
        private class OpenFolderDialog : IOpenFolderDialog
        {
            private readonly System.Windows.Forms.FolderBrowserDialog _dialog = new System.Windows.Forms.FolderBrowserDialog();

            public string SelectedPath
            {
                get { return _dialog.SelectedPath; }
            }

            public bool ShowDialog()
            {
                // Only OK counts as a choice; Cancel or any other result gives false.
                return _dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
