using System.Xml.Serialization;

namespace Kies.Interface.Framework
{
    /// <summary>
    /// The categories of the plugin tree; PluginCategory names the first seven by their value.
    /// Device and DeviceManagement are one value, the connected-device category; descriptors spell it Device.
    /// </summary>
    public enum PluginCategoryEnum
    {
        Device = 0,
        [XmlIgnore]
        DeviceManagement = Device,
        Library,
        Store,
        Local,
        Remote,
        BATPlugin,
        UserGuide,
        System,
        DeviceList,
        Disc,
        Backup
    }

    /// <summary>
    /// What kind of library a plugin descriptor names.
    /// </summary>
    public enum PluginTypeEnum
    {
        Plugin,
        DeviceHost,
        DevicePlugin,
        DiscHost
    }

    /// <summary>
    /// The device services a device plugin works with; a device says which it supports.
    /// </summary>
    public enum DeviceServiceEnum
    {
        NONE,
        CONTACT,
        MUSIC,
        PHOTO,
        VIDEO,
        PODCAST,
        EBOOK
    }
}
