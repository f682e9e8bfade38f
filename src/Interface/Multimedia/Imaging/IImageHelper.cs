/*
 * Declares IImageHelper, an interface with no members in the imaging namespace.
 */
namespace Kies.Interface.Multimedia.Imaging
{
    public interface IImageHelper
    {
    }
}
