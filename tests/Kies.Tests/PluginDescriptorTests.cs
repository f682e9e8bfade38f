/*
 * Checks how XmlSerializer reads a KiesPluginInfo from its XML descriptor: the category, order and
 * SDK version fields, and PluginType, which is resolved from the named DLL and type name and stays
 * null when either cannot be found. It also checks that the XML category Device becomes
 * DeviceManagement, shows under the connected-device menu name, and is written back as Device.
 */
using System.IO;
using System.Xml.Serialization;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MainFrame;
using Xunit;

// The tests share the user's registry key of Kies, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kies.Tests
{
    public class PluginDescriptorTests
    {
        /// <summary>
        /// An empty public type in the test assembly, so the test DLL itself can serve as a plugin
        /// DLL to resolve.
        /// </summary>
        public class SamplePlugin
        {
        }

        // Reads a descriptor as KiesPluginHost.LoadPluginConfiguration(string) does.
        private static KiesPluginInfo Read(string xml)
        {
            using (TextReader reader = new StringReader(xml))
            {
                return new XmlSerializer(typeof(KiesPluginInfo)).Deserialize(reader) as KiesPluginInfo;
            }
        }

        private static string Descriptor(string dllName, string pluginName)
        {
            // Always writes the Library category; tests swap it for another with Replace.
            return "<?xml version=\"1.0\"?><KiesPluginInfo><DllName>" + dllName + "</DllName><PluginName>" + pluginName +
                "</PluginName><CategoryType>Library</CategoryType><OrderInCategory>2</OrderInCategory><SDKVersion>2.0</SDKVersion></KiesPluginInfo>";
        }

        [Fact]
        public void DescriptorResolvesItsPluginTypeFromTheDll()
        {
            // Assembly.Location gives a full path, so DllName here is absolute.
            KiesPluginInfo info = Read(Descriptor(typeof(SamplePlugin).Assembly.Location, typeof(SamplePlugin).FullName));

            Assert.Equal(PluginCategoryEnum.Library, info.CategoryType);
            Assert.Equal(2, info.OrderInCategory);
            Assert.Equal("2.0", info.SDKVersion);
            Assert.Equal(typeof(SamplePlugin).FullName, info.PluginType.FullName);
        }

        [Fact]
        public void DeviceDescriptorIsInTheConnectedDeviceCategoryAndIsWrittenBackAsDevice()
        {
            // Replace turns Library into Device; the DLL named here need not exist for the
            // category to be read.
            KiesPluginInfo info = Read(Descriptor("DeviceHost.dll", "DeviceHostPlugin").Replace("Library", "Device"));

            Assert.Equal(PluginCategoryEnum.DeviceManagement, info.CategoryType);
            Assert.Equal(Res.MNU_ConnectedDevice, new PluginCategory(info.CategoryType).Name);
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(KiesPluginInfo)).Serialize(writer, info);
            Assert.Contains("<CategoryType>Device</CategoryType>", writer.ToString());
        }

        [Fact]
        public void DescriptorWithAMissingDllOrTypeResolvesNoType()
        {
            // A DLL that does not exist, or a type name the DLL lacks, leaves PluginType null
            // instead of making deserialization throw.
            Assert.Null(Read(Descriptor("NoSuchPlugin.dll", typeof(SamplePlugin).FullName)).PluginType);
            Assert.Null(Read(Descriptor(typeof(SamplePlugin).Assembly.Location, "Kies.Tests.NoSuchPlugin")).PluginType);
        }
    }
}
