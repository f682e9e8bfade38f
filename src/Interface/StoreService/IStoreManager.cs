/*
 * Declares IStoreManager, an interface that declares no members.
 */
namespace Kies.Interface.StoreService
{
    public interface IStoreManager
    {
    }
}
