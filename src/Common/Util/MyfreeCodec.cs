using System;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    public class MyfreeCodec : IMyfreeCodecCheck
    {
        public IPluginHost PluginHost { get; set; }
    }
}
