using System;
using Kies.Interface.Framework;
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
}
