/*
 * Declares how user actions are recorded: each AddAction call pairs a CRM_Category with an action
 * from MainAction or InstallerAction, an optional string value, and whether the action succeeded.
 */
namespace Kies.Interface.Util
{
    /// <summary>
    /// Records what the user does (customer relationship data) in the core store.
    /// </summary>
    public interface ICRMManager
    {
        void AddAction(CRM_Category category, MainAction action, bool isSuccess);

        void AddAction(CRM_Category category, MainAction action, string value, bool isSuccess);

        /// <summary>
        /// The only overload that takes an InstallerAction, and it always carries a value string.
        /// </summary>
        void AddAction(CRM_Category category, InstallerAction action, string value, bool isSuccess);
    }

    public enum CRM_Category
    {
        KIES,
        KiesTool,
        TREE_VIEW,
        CRM_4,
        Installer
    }

    public enum MainAction
    {
        PluginExit,
        TREE_SELECT,
        DownloadAllShare,
        SaveLogOut
    }

    public enum InstallerAction
    {
        RegionFile,
        CpuName,
        MemorySize,
        OSVersion,
        Region,
        Language,
        DotNetVersion,
        IEVersion,
        Duration,
        OutlookVersion,
        PrivilegeLevel
    }
}
