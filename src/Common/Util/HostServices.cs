using System;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    /// <summary>
    /// A file's extension to its media type.
    /// </summary>
    public class FileFormat : IFileFormatManager
    {
        public EMediaType RetrieveFileMediaType(string filePath)
        {
            throw new NotImplementedException();
        }
    }

    public class LiveUpdater : ILiveUpdater
    {
        private readonly IEnvironVar _environVar;

        public LiveUpdater(IEnvironVar environVar)
        {
            _environVar = environVar;
        }

        public bool CheckNewPluginVersion(IPluginInfo pluginInfo)
        {
            throw new NotImplementedException();
        }

        public void StartLiveUpdateService_Plugin(IPluginInfo pluginInfo)
        {
            throw new NotImplementedException();
        }

        public void StartLiveUpdateService_CheckNewPluginHost()
        {
            throw new NotImplementedException();
        }
    }

    public class ClipboardManager : IClipboardManager
    {
    }

    public class MyfreeCodec : IMyfreeCodecCheck
    {
        public IPluginHost PluginHost { get; set; }
    }

    public class EPubConverter : IEPubConverter
    {
    }

    public class VideoEncoderManager : IVideoEncoder
    {
        public VideoEncoderManager(IPluginHost pluginHost)
        {
        }
    }

    public class KiesDragDropHelper : IDragDropHelper
    {
    }
}
