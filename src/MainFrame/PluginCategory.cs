/*
 * Pairs a PluginCategoryEnum value with a display name and holds the list of plugins placed in
 * that category.
 */
using System;
using System.Collections.Generic;
using Kies.Interface;
using Res = Kies.Locale.Resources.Res;
using Kies.Interface.Framework;

namespace Kies.MainFrame
{
    public class PluginCategory
    {
        public string Name { get; private set; }

        public PluginCategoryEnum Type { get; private set; }

        /// <summary>
        /// Indexed by the enum's integer value, so its order must match the enum; a value outside
        /// the seven entries throws in the constructor.
        /// </summary>
        private static string[] _pluginCategoryNames = new string[] { Kies.Locale.Resources.Res.MNU_ConnectedDevice, Res.MNU_Library,
                                                            Res.MNU_Store, "Device", "Device", "Test", "Etc" };

        private readonly List<IPlugin> _pluginList = new List<IPlugin>();
        public List<IPlugin> PluginList
        {
            get { return _pluginList; }
        }

        public PluginCategory(PluginCategoryEnum type)
        {
            this.Type = type;
            this.Name = _pluginCategoryNames[(int)type];
        }
    }
}
