/// <summary>
/// What the server shares between its pages: the status line of the status page.
/// </summary>
internal sealed class SharedStore
{
    /// <summary>
    /// Whether the remote maintenance relay is connected.
    /// </summary>
    internal string GetStatus()
    {
        if (GaldaVio.App.Global.remoteMaintenance != null)
        {
            return ResourceStringTable.GetString(-386500829);
        }
        return ResourceStringTable.GetString(-386500830);
    }
}
