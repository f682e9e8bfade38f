/*
 * Holds the main frame's plugin tree: an ordered list of category nodes that hold plugin nodes,
 * with device plugins nested under device host nodes in DeviceManagement. Backup plugins are filed
 * under DeviceManagement both when adding and when searching. Categories are created on first use,
 * kept sorted by enum value, and dropped when their last plugin is removed. Selecting a plugin
 * logs it through the CRM manager and persists it in user settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using Kies.Interface.Util;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.MVVM;
using Kies.Properties;


namespace Kies.MainFrame
{
	public class PluginTree : ViewModelBase, IPluginTree
	{
		IPlugin _CurrentPlugin;
		public IPlugin CurrentPlugin
		{
			get
			{
				return _CurrentPlugin;
			}
			// Only a change to a non-null plugin logs the CRM action, saves its ToString() as the
			// CurrentPlugin setting and raises PropertyChanged; setting null clears the field
			// silently.
			set
			{
				if (_CurrentPlugin != value)
				{
					_CurrentPlugin = value;

					if (_CurrentPlugin != null)
					{
						if (CRMManager != null)
							CRMManager.AddAction(CRM_Category.TREE_VIEW, MainAction.TREE_SELECT, _CurrentPlugin.ToString(), true);
						Settings.Default.CurrentPlugin = _CurrentPlugin.ToString();
						Settings.Default.Save();
					}

					if (value != null)
						OnPropertyChanged("CurrentPlugin");
				}
			}
		}

		ObservableCollection<PluginCategoryVM> _pluginCategoryVMList;

		public ObservableCollection<PluginCategoryVM> PluginCategoryVMList
		{
			get
			{
				if (_pluginCategoryVMList == null)
				{
					// for Design Mode
					_pluginCategoryVMList = new ObservableCollection<PluginCategoryVM>();
				}

				return _pluginCategoryVMList;
			}
		}

        public ICRMManager CRMManager { get; private set; }
	    /// <summary>
	    /// Holds the category models in creation order; IsReadyToClose and DisposeAllPlugin walk
	    /// this list, not PluginCategoryVMList.
	    /// </summary>
	    List<PluginCategory> _pluginCategoryList = new List<PluginCategory>();

        public PluginTree(ICRMManager crmManager)
	    {
            CRMManager = crmManager;
	    }

		/// <summary>
		/// Finds or creates the category node, inserting a new one at its sorted position. It then
		/// wraps the plugin as a DeviceHostVM for DeviceManagement or Backup plugins, and as a
		/// PluginVM otherwise.
		/// </summary>
		public void AddPlugin(IPlugin plugin)
		{
			//Find PluginCategoryVM
			PluginCategoryVM category = FindPluginCategoryVM(plugin.CategoryType);

			//In case PluginCategoryVM is empty, Create new PluginCategroy and PluginCategoryVM
			if (category == null)
			{
				// A Backup plugin's category is DeviceManagement, where FindPluginCategoryVM looks.
				PluginCategory newCategory = new PluginCategory(plugin.CategoryType == PluginCategoryEnum.Backup ? PluginCategoryEnum.DeviceManagement : plugin.CategoryType);
				_pluginCategoryList.Add(newCategory);

				category = new PluginCategoryVM(newCategory, this);
				PluginCategoryVMList.Insert(ComputePluginCategoryVMInsertIndex(category.CategoryType), category);
			}

			if (plugin.CategoryType == PluginCategoryEnum.DeviceManagement ||
				plugin.CategoryType == PluginCategoryEnum.Backup)
				category.AddChildren(new DeviceHostVM(plugin, category));
			else
				category.AddChildren(new PluginVM(plugin, category));
		}

		/// <summary>
		/// Returns the index of the first existing category whose enum value is greater, or the end
		/// of the list if none is. With values 1 and 3 present, inserting 2 gives index 1 and
		/// inserting 5 gives index 2.
		/// </summary>
		int ComputePluginCategoryVMInsertIndex(PluginCategoryEnum pluginCategoryEnumToInsert)
		{
			int index = PluginCategoryVMList.Count; //add to last

			for (int lpCnt = 0; lpCnt < PluginCategoryVMList.Count; lpCnt++)
			{
				if (PluginCategoryVMList[lpCnt].CategoryType > pluginCategoryEnumToInsert)
				{
					index = lpCnt;
					break;
				}
			}
			return index;
		}
		/// <summary>
		/// The plugin's DeviceHost must already be in the tree through AddPlugin, since the host
		/// node found here receives the new child.
		/// </summary>
		public void AddDevicePlugin(IDevicePlugin devicePlugin)
		{
			DeviceHostVM deviceHostVM = FindDeviceHostVM(devicePlugin);
			deviceHostVM.AddChildren(new PluginVM(devicePlugin, deviceHostVM));
		}

		public void RemovePlugin(IPlugin plugin)
		{
			//Find PluginCategoryVM
			PluginCategoryVM category = FindPluginCategoryVM(plugin.CategoryType);
			// Read before Dispose so the disposed plugin is not queried afterward.
			PluginCategoryEnum lastCategoryType = plugin.CategoryType;

			PluginVM deviceHostPluginVM = category.FindPluginVM(plugin);
			category.RemoveChildren(deviceHostPluginVM);
			plugin.Dispose();

			//Select other plugin
			if (CurrentPlugin == null)
			{
				if (category.Children.Count > 0)
				{
					ExpandPluginCategory(lastCategoryType);
				}
				else
				{
					ExpandDefaultPlugin();
				}
			}

			if (category.Children.Count == 0)
			{
				PluginCategoryVMList.Remove(category);
			}

		}
		public void ExpandDefaultPlugin()
		{
			// The connection guide is the device host without a DeviceHelper; if there is none,
			// the UserGuide category is opened instead.
			IPlugin devceConnectionGuidePlugin = GetDeviceConnectionGuidePlugin();
			if (devceConnectionGuidePlugin != null)
				ExpandPluginCategory(PluginCategoryEnum.DeviceManagement, devceConnectionGuidePlugin);
			else
				ExpandPluginCategory(PluginCategoryEnum.UserGuide);
		}

		public IPlugin GetDeviceConnectionGuidePlugin()
		{
			DeviceHostVM deviceHostVm = FindDeviceHostVM((IDeviceHelper)null);
			if (deviceHostVm != null)
				return deviceHostVm.Plugin;
			return null;
		}

		public int GetDeviceHostVMCount()
		{
			int retCnt = 0;
			PluginCategoryVM pluginCategoryVm = FindPluginCategoryVM(PluginCategoryEnum.DeviceManagement);
			if (pluginCategoryVm == null || pluginCategoryVm.Children == null)
				return retCnt;
			foreach (PluginVM pluginVm in pluginCategoryVm.Children)
			{
				if (pluginVm.Plugin is IDeviceHost)
					retCnt++;
			}

			return retCnt;
		}
		public DeviceHostVM FindDeviceHostVM(IDevicePlugin devicePlugin)
		{
			PluginCategoryVM category = FindPluginCategoryVM(PluginCategoryEnum.DeviceManagement);

			foreach (PluginVM plugin in category.Children)
			{
				// Matched by reference against the device plugin's DeviceHost.
				if (plugin.Plugin == devicePlugin.DeviceHost)
					return (DeviceHostVM)plugin;
			}

			return null;
		}
		public DeviceHostVM FindDeviceHostVM(IDeviceHelper deviceHelper)
		{
			PluginCategoryVM category = FindPluginCategoryVM(PluginCategoryEnum.DeviceManagement);
			if (category == null || category.Children == null)
				return null;

			foreach (PluginVM plugin in category.Children)
			{
				if (plugin.Plugin != null && plugin.Plugin is IDeviceHost)
				{
					IDeviceHost deviceHost = (plugin.Plugin as IDeviceHost);
					// A null helper selects the first host with no helper, which is how the
					// connection guide host is found.
					if (deviceHelper == null && deviceHost.DeviceHelper == null)
						return (DeviceHostVM)plugin;

					if (deviceHost != null && deviceHost.DeviceHelper != null && deviceHost.DeviceHelper.Device != null &&
						deviceHelper != null && deviceHelper.Device != null)
					{
						// A host matches when it holds the same Device object or a device with an
						// equal USBHWID, so a different Device object for the same hardware ID
						// still finds its host.
						if (deviceHost.DeviceHelper.Device == deviceHelper.Device ||
							deviceHost.DeviceHelper.Device.USBHWID == deviceHelper.Device.USBHWID)
						{
							return (DeviceHostVM)plugin;
						}
					}
				}
			}

			return null;
		}
		
		public DeviceHostVM FindDiscDeviceHostVM(string driveLetter)
		{
			PluginCategoryVM category = FindPluginCategoryVM(PluginCategoryEnum.DeviceManagement);
			if (category == null)
				return null;
			foreach (PluginVM plugin in category.Children)
			{
				if (plugin.Plugin is IDiscHost)
				{
					IDiscHost discHost = (plugin.Plugin as IDiscHost);
					// Drive letters are compared with string equality, which is case-sensitive, so
					// "E" does not match "e".
					if (discHost != null && discHost.DriveLetter == driveLetter)
						return (DeviceHostVM)plugin;
				}
			}

			return null;
		}

		public PluginCategoryVM FindPluginCategoryVM(PluginCategoryEnum pluginCategoryType)
		{
			// Backup shares the DeviceManagement node, matching how AddPlugin files Backup
			// plugins.
			if (pluginCategoryType == PluginCategoryEnum.Backup) pluginCategoryType = PluginCategoryEnum.DeviceManagement;
			foreach (PluginCategoryVM category in PluginCategoryVMList)
			{
				if (category.CategoryType == pluginCategoryType)
					return category;
			}

			return null;
		}

		public PluginVM FindPluginVM(IPlugin plugin)
		{
			PluginVM pluginVm = null;
			// Device list plugins are children of their device host node rather than of a
			// category, so the host is searched instead.
			if (plugin.CategoryType == PluginCategoryEnum.DeviceList && plugin is IDevicePlugin)
			{
				DeviceHostVM deviceHostVm = FindDeviceHostVM(plugin as IDevicePlugin);
				if (deviceHostVm != null)
					pluginVm = deviceHostVm.FindPluginVM(plugin as IDevicePlugin);

			}
			else
			{
				PluginCategoryVM categoryVm = FindPluginCategoryVM(plugin.CategoryType);
				if (categoryVm != null)
					pluginVm = categoryVm.FindPluginVM(plugin);
			}

			return pluginVm;
		}

		public PluginVM FindPluginVM(PluginCategoryEnum pluginCategoryType, string pluginTypeFullName)
		{
			PluginCategoryVM categoryVm = FindPluginCategoryVM(pluginCategoryType);
			if (categoryVm == null)
				return null;

			return categoryVm.FindPluginVM(pluginTypeFullName);
		}
		public PluginVM FindPluginVM(string pluginTypeFullName)
		{
			// Categories are tried in enum value order and the first match wins; Backup and
			// DeviceManagement resolve to the same node, so that node is searched twice.
			foreach (PluginCategoryEnum item in Enum.GetValues(typeof(PluginCategoryEnum)))
			{
				PluginVM pluginVm = FindPluginVM(item, pluginTypeFullName);
				if (pluginVm != null)
					return pluginVm;
			}
			return null;
		}

		public void ExpandPluginCategory(PluginCategoryEnum pluginCategoryType)
		{
			ExpandPluginCategory(pluginCategoryType, null);
		}

		public void ExpandPluginCategory(PluginCategoryEnum pluginCategoryType, IPlugin pluginToSelect)
		{
			PluginCategoryVM category = FindPluginCategoryVM(pluginCategoryType);
			if (category == null)
				return;
			category.IsExpanded = true;
			// The category is expanded even when empty, but a plugin is selected only when the
			// category has children; with no pluginToSelect, the first child is used.
			if (category.Children.Count > 0)
			{
				//Expand the pluginCategory and select the First plugin in pluginCategory
				if (pluginToSelect == null)
					pluginToSelect = ((PluginVM)category.Children[0]).Plugin;

				GotoPlugin(pluginToSelect);
			}
		}

		public void ExpandPlugin(IPlugin plugin)
		{
			PluginVM pluginVm = FindPluginVM(plugin);
			if (pluginVm != null)
				pluginVm.IsExpanded = true;
		}
        public void GotoPlugin(IPlugin toPlugin)
        {
            if (toPlugin == null)
                return;
            PluginVM pluginVm = FindPluginVM(toPlugin);
            if (pluginVm != null)
            {
                //불필요한 코드지만, 다시더블클릭시 PlugIn을 확장해준다.
                pluginVm.IsExpanded = false;
                pluginVm.IsExpanded = true;
                // As with IsExpanded, clearing IsSelected first makes setting it true a change
                // from false even when the node was already selected.
                pluginVm.IsSelected = false;
                pluginVm.IsSelected = true;
            }
        }
        public void SelectPlaylist(IPlugin plugin, string playlistName)
        {
            // This condition holds whatever CurrentPlugin is, so the plugin is navigated to
            // whenever its node is found and not yet expanded. The playlist node is then selected
            // if it exists.
            if (CurrentPlugin != plugin || CurrentPlugin == plugin)
            {
                PluginVM pluginVm = FindPluginVM(plugin);
                if (pluginVm != null && !pluginVm.IsExpanded)
                {
                    GotoPlugin(plugin);
                }
            }
            IPluginTreeItem item = GetPluginPlaylistVM(plugin, playlistName);
            if (item != null)
            {
                var treeItem = item as PluginPlaylistVM;
                if (treeItem != null)
                {
                    treeItem.IsSelected = true;
                }
            }
        }

		public IPluginTreeItem GetPluginPlaylistVM(IPlugin plugin, string playlistName)
		{
			PluginVM pluginVm = FindPluginVM(plugin);
			if (pluginVm != null)
			{
				return pluginVm.FindPluginPlaylistVM(playlistName);
			}
			return null;
		}

		public bool IsReadyToClose()
		{
			// Any plugin that reports it is not ready vetoes closing; with no categories the
			// answer is true.
			foreach (PluginCategory category in _pluginCategoryList)
			{
				foreach (IPlugin plugin in category.PluginList)
				{
					if (plugin.IsReadyToClose() == false)
						return false;
				}
			}
			return true;
		}

		public void DisposeAllPlugin()
		{
			foreach (PluginCategory category in _pluginCategoryList)
			{
				foreach (IPlugin plugin in category.PluginList)
				{
					plugin.Dispose();
				}
			}
		}

        #region IPluginTree Members


        /// <summary>
        /// Exposes the category-and-type-name lookup through IPluginTree, and returns null when the
        /// category node does not exist.
        /// </summary>
        public IPluginTreeItem FindPluginTreeItem(PluginCategoryEnum pluginCategoryType, string pluginTypeFullName)
        {
            return FindPluginVM(pluginCategoryType, pluginTypeFullName);
        }

        #endregion
    }
}
