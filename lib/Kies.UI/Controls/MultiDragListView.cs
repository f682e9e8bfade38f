using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// A list view whose items are selected and dragged several at a time.
    /// </summary>
    public class MultiDragListView : ListView
    {
        public MultiDragListView()
        {
            SelectionMode = SelectionMode.Extended;
        }
    }
}
