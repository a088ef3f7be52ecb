namespace GaldaVio.SimpleUserManagement.Pages
{
    /// <summary>
    /// Texts of the user administration pages.
    /// </summary>
    internal static class ManageUsersStrings
    {
        internal static readonly string ChangesPageTitle = ResourceStringTable.GetString(-386500863);

        internal static readonly string ErrNoPageModeSpecified = ResourceStringTable.GetString(-386500864);
    }
}
