/*
 * Maps each Themes value to the absolute pack URI of its resource dictionary in the Kies assembly.
 * The map is built once, with the class.
 */
using System;
using System.Collections.Generic;

namespace Kies.Theme
{
    public enum Themes
    {
        Default,
        Simple
    }

    /// <summary>
    /// The application resource dictionary of each theme.
    /// </summary>
    public static class KiesTheme
    {
        private static readonly Dictionary<Themes, Uri> _themeList = new Dictionary<Themes, Uri>
        {
            { Themes.Default, new Uri("pack://application:,,,/Kies;component/Theme/Default.xaml", UriKind.Absolute) },
            { Themes.Simple, new Uri("pack://application:,,,/Kies;component/Theme/Simple.xaml", UriKind.Absolute) }
        };

        /// <summary>
        /// Returns the shared dictionary itself, so any change a caller makes to it is seen by
        /// every later reader.
        /// </summary>
        public static Dictionary<Themes, Uri> ThemeList
        {
            get { return _themeList; }
        }
    }
}
