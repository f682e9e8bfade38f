/*
 * Host services for the clipboard, EPUB conversion, video encoding and drag-and-drop. None of them
 * adds members to its interface; only the video encoder is constructed with the plugin host.
 */
using System;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    public class ClipboardManager : IClipboardManager
    {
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
