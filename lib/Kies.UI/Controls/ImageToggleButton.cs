/*
 * Declares a ToggleButton whose look comes from a default style keyed to its own type, which picks
 * between two image properties by checked state.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Kies.UI.Controls
{
    /// <summary>
    /// A toggle button drawn by an image: Image while unchecked, CheckedImage while checked
    /// (template in Themes/Generic.xaml).
    /// </summary>
    public class ImageToggleButton : ToggleButton
    {
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageToggleButton));

        public static readonly DependencyProperty CheckedImageProperty =
            DependencyProperty.Register("CheckedImage", typeof(ImageSource), typeof(ImageToggleButton));

        /// <summary>
        /// Overriding the default style key makes WPF look up this type's theme style instead of
        /// ToggleButton's; without it, no template would use the image properties.
        /// </summary>
        static ImageToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageToggleButton), new FrameworkPropertyMetadata(typeof(ImageToggleButton)));
        }

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public ImageSource CheckedImage
        {
            get { return (ImageSource)GetValue(CheckedImageProperty); }
            set { SetValue(CheckedImageProperty, value); }
        }
    }
}
