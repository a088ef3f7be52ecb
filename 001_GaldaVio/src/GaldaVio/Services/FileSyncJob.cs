using log4net;
using Microsoft.Synchronization.Files;

/// <summary>
/// Mirrors the remote folder into the local folder (one way, with subfolders) through the Sync Framework.
/// </summary>
internal sealed class FileSyncJob
{
    /// <summary>
    /// The Logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(FileSyncJob));

    private string _remoteDir;

    private string _localDir;

    internal FileSyncJob(string remoteDir, string localDir)
    {
        _remoteDir = remoteDir;
        _localDir = localDir;
    }

    internal void RunSync()
    {
        if (Log.IsInfoEnabled)
        {
            Log.Info(ResourceStringTable.GetString(-386500617) + _remoteDir + ResourceStringTable.GetString(-386500611) + _localDir);
        }
        new FileSyncProvider(_remoteDir).SynchronizeTo(new FileSyncProvider(_localDir));
    }
}
