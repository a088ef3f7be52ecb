namespace GaldaVio.SimpleUserManagement
{
    /// <summary>
    /// Query keys of the project and configuration settings of the administration pages.
    /// </summary>
    internal static class GlobalConstants
    {
        internal static readonly string CATEGORYID = ResourceStringTable.GetString(-386500849);
        internal static readonly string DBATTACHMENTS = ResourceStringTable.GetString(-386500850);
        internal static readonly string DBLOCATION = ResourceStringTable.GetString(-386500851);
        internal static readonly string DBTHUMBNAILATTACHMENTS = ResourceStringTable.GetString(-386500852);
        internal static readonly string DBTHUMBNAILS = ResourceStringTable.GetString(-386500853);
        internal static readonly string DESCRIPTION = ResourceStringTable.GetString(-386500854);
        internal static readonly string KIOSKMODE_ID = ResourceStringTable.GetString(-386500855);
        internal static readonly string LIBRARY_ID = ResourceStringTable.GetString(-386500856);
        internal static readonly string NEWCHDBFILEPATH = ResourceStringTable.GetString(-386500857);
        internal static readonly string PROJECTID = ResourceStringTable.GetString(-386500858);
        internal static readonly string PROJECT_NAME = ResourceStringTable.GetString(-386500859);
        internal static readonly string PROJECT_TYPE_ID = ResourceStringTable.GetString(-386500860);
        internal static readonly string VIS_SERVER_IP = ResourceStringTable.GetString(-386500861);
        internal static readonly string VIS_SERVER_PORT = ResourceStringTable.GetString(-386500862);
        internal static readonly string TRUE_STRING = ResourceStringTable.GetString(-386576651);
    }
}
