using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// The text box Kies edits names in; the main window's key handling recognises it by type.
    /// </summary>
    public class LenTextBox : TextBox
    {
    }
}
