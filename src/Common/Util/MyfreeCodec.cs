using Kies.Interface.Framework;
using Kies.Interface.Multimedia;

namespace Kies.Common.Util
{
    /// <summary>
    /// The codec-pack check of the player; the player bar gives it the plugin host.
    /// </summary>
    public class MyfreeCodec : IMyfreeCodecCheck
    {
        public IPluginHost PluginHost { get; set; }
    }
}
