/*
 * Provides an in-place editable label by swapping Content between a TextBlock bound to Text and a
 * LenTextBox, driven by IsInEditMode, whose change callback calls ShowMode. A double-click sets
 * IsInEditMode, and ShowMode then copies Text into the box, focuses it and selects all of it.
 * Commit runs on Enter or lost focus: it writes the box's text back, leaves edit mode and raises
 * EditableTextChanged with both values. Both properties bind two-way by default, so a bound view
 * model sees the edits and can open edit mode itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Carries the Text before and after a commit; the setters are private, so handlers can read
    /// the values but not change them.
    /// </summary>
    public class EditableTextChangedEventArgs : EventArgs
    {
        public EditableTextChangedEventArgs(string oldText, string newText)
        {
            OldText = oldText;
            NewText = newText;
        }

        public string OldText { get; private set; }

        public string NewText { get; private set; }
    }

    /// <summary>
    /// Shows Text in a text block; a double-click puts it in edit mode, where a LenTextBox edits
    /// it, and leaving the box (focus lost or Enter) commits the text and raises
    /// EditableTextChanged when it changed.
    /// </summary>
    public class EditableTextBlock : ContentControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((EditableTextBlock)d).ShowMode()));

        private readonly TextBlock _textBlock = new TextBlock();
        private readonly LenTextBox _textBox = new LenTextBox();

        public event EventHandler<EditableTextChangedEventArgs> EditableTextChanged;

        public EditableTextBlock()
        {
            // Binding to this control's own Text keeps the read-only view current whether Text
            // changes from outside or from Commit.
            _textBlock.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Text") { Source = this });
            _textBox.LostFocus += (s, e) => Commit();
            _textBox.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    Commit();
                }
            };
            // Called once here because the IsInEditMode callback fires only when the value
            // changes, and the default false would otherwise leave Content empty.
            ShowMode();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            IsInEditMode = true;
            // Marking the event handled stops the double-click from going further up the tree.
            e.Handled = true;
        }

        private void ShowMode()
        {
            if (IsInEditMode)
            {
                _textBox.Text = Text;
                Content = _textBox;
                _textBox.Focus();
                _textBox.SelectAll();
            }
            else
            {
                Content = _textBlock;
            }
        }

        private void Commit()
        {
            // If Commit is reached again after edit mode has ended, for example when the box loses
            // focus after being swapped out, it returns without touching Text or raising the
            // event.
            if (!IsInEditMode)
            {
                return;
            }

            string oldText = Text;
            string newText = _textBox.Text;
            // Text is set before edit mode is cleared, so ShowMode's switch back shows the new
            // value; editing "a" to "b" stores "b", shows it and raises the event with "a" and
            // "b", while an unchanged "a" raises nothing.
            Text = newText;
            IsInEditMode = false;

            if (oldText != newText && EditableTextChanged != null)
            {
                EditableTextChanged(this, new EditableTextChangedEventArgs(oldText, newText));
            }
        }
    }
}
