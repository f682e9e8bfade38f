using System;
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// The file and folder choosers.
    /// </summary>
    public class CommonDialog : ICommonDialog
    {
        public IOpenFileDialog OpenFileDlg
        {
            get { throw new NotImplementedException(); }
        }

        public IOpenFolderDialog OpenFolderDlg
        {
            get { throw new NotImplementedException(); }
        }
    }
}
