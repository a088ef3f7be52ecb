namespace GaldaVio.SimpleUserManagement
{
    /// <summary>
    /// Query keys and pages of the administration pages.
    /// </summary>
    internal static class Constants
    {
        internal static readonly string AdministratorPageMode = ResourceStringTable.GetString(-386500840);
        internal static readonly string DbAttachments = ResourceStringTable.GetString(-386500841);
        internal static readonly string EditedProjectAccesses = ResourceStringTable.GetString(-386500842);
        internal static readonly string CanAccessBackgroundMap = ResourceStringTable.GetString(-386500843);
        internal static readonly string IsFeaturedProject = ResourceStringTable.GetString(-386500844);
        internal static readonly string WELCOME_PAGE = ResourceStringTable.GetString(-386500845);
        internal static readonly string MANAGE_SETTINGS = ResourceStringTable.GetString(-386500846);
        internal static readonly string MANAGE_USERS = ResourceStringTable.GetString(-386500847);
        internal static readonly string ConfigurationName = ResourceStringTable.GetString(-386500848);
    }
}
