/// <summary>
/// Names of the client operations the request states send besides the page's own.
/// </summary>
internal static class ClientOps
{
    internal static readonly string KickOff = ResourceStringTable.GetString(-386500822);
    internal static readonly string ServerInfoMessage = ResourceStringTable.GetString(-386500823);
    internal static readonly string ServerWarningMessage = ResourceStringTable.GetString(-386500824);
    internal static readonly string ServerMessage = ResourceStringTable.GetString(-386500825);
    internal static readonly string UpdateControls = ResourceStringTable.GetString(-386500826);
}
