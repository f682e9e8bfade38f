using System;
using System.IO;
using System.Windows;
using Kies.Locale.Resources;

namespace Kies.Popup
{
    /// <summary>
    /// The help for a locale: Help\&lt;locale&gt;\index.html beside Kies.exe, else the English
    /// Help\index.html, as Res falls back to its English strings.
    /// </summary>
    public partial class HelpWindow : Window
    {
        public HelpWindow(string locale, string region)
        {
            InitializeComponent();
            Title = Res.MNU_KiesHelp;

            string helpFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");
            string page = Path.Combine(helpFolder, locale, "index.html");
            if (!File.Exists(page))
            {
                page = Path.Combine(helpFolder, "index.html");
            }
            ui_helpBrowser.Navigate(new Uri(page));
        }
    }
}
