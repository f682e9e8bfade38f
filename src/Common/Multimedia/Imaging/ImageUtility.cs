/*
 * Implements the image helper interface and adds no members of its own.
 */
using Kies.Interface.Multimedia.Imaging;

namespace Kies.Common.Multimedia.Imaging
{
    public class ImageUtility : IImageHelper
    {
    }
}
