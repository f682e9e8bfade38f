/*
 * ICommonDialog hands out an open-file picker and an open-folder picker; after ShowDialog returns,
 * the choice is read from FileName or SelectedPath.
 */
namespace Kies.Interface.MainUI
{
    public interface ICommonDialog
    {
        IOpenFileDialog OpenFileDlg { get; }

        IOpenFolderDialog OpenFolderDlg { get; }
    }

    public interface IOpenFileDialog
    {
        string Filter { get; set; }

        string FileName { get; }

        bool ShowDialog();
    }

    public interface IOpenFolderDialog
    {
        string SelectedPath { get; }

        bool ShowDialog();
    }
}
